/*
 * A gaze-fuse menu button. While the button is gazed at, fuseImage fills over focusTime seconds;
 * when it is full, the button runs the action for its buttonType: go home, go back, recenter, or
 * toggle pause. The Pause button's sprite follows whether the player is playing. A static cooldown
 * blanks the fuse and blocks triggers for 0.8 seconds after a recenter, after a pause toggle, or
 * after any button's Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSceneMenuButtonController : MonoBehaviour
{
	public Image fuseImage;
	public PlayerSceneButtonType buttonType;
	public PlayerSceneMenuController playerSceneMenuController;
	public SceneController sceneController;
	public float focusTime = 1.2f;
	public Sprite pauseImg;
	public Sprite playImg;
	public MediaPlayerCtrl mediaPlayerCtrl;
	bool triggered = false;
	float gazedTime = -1.0f;
	/// <summary>
	/// Static, so one Recenter or Pause press suppresses every instance of this class.
	/// </summary>
	static float deactiveTime = 0;
	static float deactiveCooldown = 0.8f;

	void Start () {
		deactiveTime = Time.time;
	}
	
	void Update () {
		if (buttonType == PlayerSceneButtonType.Pause) {
			if (mediaPlayerCtrl.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
				GetComponentInChildren<Image> ().sprite = pauseImg;
			} else {
				GetComponentInChildren<Image> ().sprite = playImg;
			}
		}
	
		if (Time.time > deactiveTime && Time.time < deactiveTime + deactiveCooldown) {
			fuseImage.fillAmount = 0;
		} else if( gazedTime >= 0 && gazedTime <= 1 && !triggered ) {
			// gazedTime is the fill, from 0 to 1 over focusTime seconds.
			gazedTime += Time.deltaTime / focusTime;
			// With focusTime 1.2 at 60 fps, each frame adds about 0.014, so the fill passes 1
			// after about 72 frames. After that, triggered stops further filling until SetGazedAt
			// resets it.
			if(gazedTime > 1) {
				fuseImage.fillAmount = 0;
				triggered = true;
				Triggered();
			} else { 
				fuseImage.fillAmount = gazedTime;
			}
		} else {
			fuseImage.fillAmount = 0; 
		}
	}

	public void SetGazedAt(bool gazedAt) {
		if (gazedAt) {
			gazedTime = Time.deltaTime / focusTime;
			triggered = false;
		} else {
			gazedTime = -1;
			triggered = false;
		}
	}

	public void Triggered() {
		if (Time.time > deactiveTime && Time.time < deactiveTime + deactiveCooldown) {
			return;
		}

		switch(buttonType) {
		case PlayerSceneButtonType.Home:
			sceneController.ToCategoryListScene();
			break;

		case PlayerSceneButtonType.Back:
			sceneController.ToVideoListScene();
			break;

		case PlayerSceneButtonType.Recenter:
			deactiveTime = Time.time;
			Cardboard.SDK.Recenter();
			playerSceneMenuController.ResetPosition();
			break;

		case PlayerSceneButtonType.Pause:
			deactiveTime = Time.time;
			if(mediaPlayerCtrl.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
				mediaPlayerCtrl.Pause();
			} else {
				mediaPlayerCtrl.Play();
			}
			break;
			
		default:
			break;
		}
	}
	
	public enum PlayerSceneButtonType
	{
		Home, Back, Recenter, Pause
	}
}
