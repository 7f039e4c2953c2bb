/*
 * Toggles Cardboard VR mode when a press both starts and ends inside a square in the bottom-right
 * corner of the screen, and stores the new mode in GameData.isVrMode. The square's side is the
 * button's rect width, scaled from the 1280-wide reference canvas to the screen width. After
 * toggling, the Cardboard component is disabled, and a coroutine re-enables it 0.05 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisplayModeSwitchButtonController : MonoBehaviour {

	private const float canvasReferenceWidth = 1280f;
	private const float canvasReferenceHeight = 768f;

	public Cardboard cardboardScript;

	private bool touchDownInButton = false;
	private float scaledButtonLength;

	// Use this for initialization
	void Start () {
		float buttonWidth = GetComponent<RectTransform>().rect.width;	// スクリプトをつけているオブジェクトからRectTransformを取得し、そこからwidthを取得
		float buttonHeight = GetComponent<RectTransform>().rect.height;
		// Example: a 128-wide button on a 1920-pixel-wide screen gives 128 / 1280 * 1920 = 192
		// pixels. The height is not used.
		scaledButtonLength = buttonWidth / canvasReferenceWidth * Screen.width;
	}

	IEnumerator ReEnableScript() {
		yield return new WaitForSeconds (0.05f);
		cardboardScript.enabled = true;
	}

	public void Triggered() {
		Cardboard.SDK.VRModeEnabled = !Cardboard.SDK.VRModeEnabled;
		GameData.isVrMode = Cardboard.SDK.VRModeEnabled ? 1 : 0;
		cardboardScript.enabled = false;
		StartCoroutine (ReEnableScript ());
	}

	/// <summary>
	/// Mouse coordinates start at the bottom-left corner, so y from 0 to the side length covers the
	/// bottom edge.
	/// </summary>
	private bool IsClickInsideButton() {
		return Input.mousePosition.x >= Screen.width - scaledButtonLength && Input.mousePosition.x <= Screen.width
			&& Input.mousePosition.y >= 0 && Input.mousePosition.y <= scaledButtonLength;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			Debug.Log ("Input.mousePosition: " + Input.mousePosition);
			Debug.Log ("scaledButtonLength: " + scaledButtonLength);
			touchDownInButton = IsClickInsideButton ();
		}
		if (Input.GetMouseButtonUp (0)) {
			bool touchUpInButton = IsClickInsideButton ();
			// Both the press and the release must land in the square, and touchDownInButton is
			// cleared on every release.
			if (touchDownInButton && touchUpInButton) {
				Triggered ();
			}
			touchDownInButton = false;
		}
	}
}
