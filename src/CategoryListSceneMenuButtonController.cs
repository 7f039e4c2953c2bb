/*
 * Drives a button that fires after being gazed at: SetGazedAt starts or clears a timer, and Update
 * grows the fuse image's fill over focusTime seconds, then calls Triggered once the fill passes 1.
 * For the Recenter type, Triggered recenters the Cardboard view and resets the scene controller's
 * rotation. A static deactiveTime, shared by every instance, blocks filling and triggering for
 * deactiveCooldown seconds after any Start or recenter.
 */
using UnityEngine;
using UnityEngine.UI;

public class CategoryListSceneMenuButtonController : MonoBehaviour {

	public Image fuseImage;
	public CategoryListSceneButtonType buttonType;
	public CategoryListSceneMenuController categoryListSceneMenuController;
	public CategoryListSceneController categoryListSceneController;

	private int targetPage;

	private float gazedTime = -1f;
	public float focusTime = 1.2f;
	private bool triggered;

	private static float deactiveTime;
	private static float deactiveCooldown = 0.8f;

	// Use this for initialization
	void Start () {
		deactiveTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Inside the shared cooldown window the fill is held at zero and the timer does not
		// advance.
		if (Time.time > deactiveTime && Time.time < deactiveTime + deactiveCooldown) {
			fuseImage.fillAmount = 0f;
		} else if (gazedTime >= 0f && gazedTime <= 1f && !triggered) {
			// gazedTime is the fill, from 0 to 1 over focusTime seconds.
			gazedTime += Time.deltaTime / focusTime;
			// Example: with focusTime 1.2 the fill crosses 1 after about 1.2 seconds of gaze. The
			// triggered flag then stops further filling until SetGazedAt is called again.
			if (gazedTime > 1f) {
				fuseImage.fillAmount = 0f;
				triggered = true;
				Triggered ();
			} else {
				fuseImage.fillAmount = gazedTime;
			}
		} else {
			fuseImage.fillAmount = 0f;
		}
	}

	public void SetGazedAt(bool gazedAt) {
		if (gazedAt) {
			// Gaze start seeds one frame's worth of fill. The value -1 marks "not gazed", which
			// Update shows as an empty fill.
			gazedTime = Time.deltaTime / focusTime;
			triggered = false;
		} else {
			gazedTime = -1f;
			triggered = false;
		}
	}

	public enum CategoryListSceneButtonType {
		Recenter
	}

	public void Triggered() {
		if (Time.time > deactiveTime && Time.time < deactiveTime + deactiveCooldown) {
			return;
		}
		switch (buttonType) {
		case CategoryListSceneButtonType.Recenter:
			deactiveTime = Time.time;
			Cardboard.SDK.Recenter ();
			categoryListSceneController.ResetRotation ();
			break;
		default:
			break;
		}
	}
}
