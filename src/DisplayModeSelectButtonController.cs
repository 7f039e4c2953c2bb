/*
 * Handles a choice on the display-mode selection screen: Triggered shows the VR or the normal
 * canvas according to buttonType, then hides the selection canvas.
 */
using UnityEngine;

public class DisplayModeSelectButtonController : MonoBehaviour {

	public DisplayModeSelectButtonType buttonType;
	public SceneController sceneController;
	public GameObject modeSelectCanvas;
	public GameObject vrModeCanvas;
	public GameObject normalModeCanvas;

	public enum DisplayModeSelectButtonType {
		VrMode,
		NormalMode
	}

	// Use this for initialization
	void Start () {
		
	}

	public void Triggered() {
		Debug.Log ("click");
		switch (buttonType) {
		case DisplayModeSelectButtonType.VrMode:
			// The target canvas is shown before the selection canvas is hidden. Any other
			// buttonType value changes nothing.
			SceneController.SetActiveRecursively (vrModeCanvas, true);
			SceneController.SetActiveRecursively (modeSelectCanvas, false);
			break;
		case DisplayModeSelectButtonType.NormalMode:
			SceneController.SetActiveRecursively (normalModeCanvas, true);
			SceneController.SetActiveRecursively (modeSelectCanvas, false);
			break;
		default:
			break;
		}
	}

}
