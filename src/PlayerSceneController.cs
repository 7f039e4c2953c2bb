/*
 * Drives the video player view. ShowPlayerScene loads the target video link and spins a loading
 * image until the player leaves NOT_READY. It can also show the tutorial canvas, which hides again
 * after tutorialActiveTime seconds and fades the dim plane through SceneController. Pressing
 * Escape returns to the video list. Hiding, disabling or destroying the view stops and unloads the
 * player.
 */
using UnityEngine;

public class PlayerSceneController : MonoBehaviour {

	public SceneController sceneController;
	public GameObject tutorialCanvas;
	public MediaPlayerCtrl mediaPlayerCtrl;
	public UnityEngine.UI.Image loadingImg;

	/// <summary>
	/// Seconds since the tutorial was shown; -1 means no tutorial timer is running.
	/// </summary>
	float tutorialActivatedTime = -1;
	bool isLoading = false;
	bool shouldShowTutorial = false;

	void Awake () {
		// Copied once here, so the tutorial shows only on this component's first ShowPlayerScene
		// call after a true value, because that call clears it.
		shouldShowTutorial = SceneController.shouldShowTutorial;
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			sceneController.ToVideoListScene();
		}

		if(tutorialActivatedTime >= 0) {
			tutorialActivatedTime += Time.deltaTime;
			if(tutorialActivatedTime >= SceneController.tutorialActiveTime) {
				tutorialActivatedTime = -1;
				SceneController.SetActiveRecursively(tutorialCanvas, false);
				sceneController.FadeOutTutorialScreenDimPlane();
			}
		}

		if(isLoading) {
			loadingImg.transform.Rotate(Vector3.forward * Time.deltaTime * 180);
		}

		if(mediaPlayerCtrl.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY){
			isLoading = false;
			loadingImg.gameObject.SetActive(false);
		}
	}

	void OnDisable()
	{
		mediaPlayerCtrl.Stop();
		mediaPlayerCtrl.UnLoad ();
		Resources.UnloadUnusedAssets ();
	}

	void OnDestroy() {
		mediaPlayerCtrl.Stop();
		mediaPlayerCtrl.UnLoad ();
		mediaPlayerCtrl.CallDestroy ();
		Resources.UnloadUnusedAssets ();
	}

	public void ShowPlayerScene() {
		SceneController.SetActiveRecursively (gameObject, true);
		if (!string.IsNullOrEmpty (SceneController.targetVideoLink)) {
			mediaPlayerCtrl.Load(SceneController.targetVideoLink);
			loadingImg.gameObject.SetActive(true);
			isLoading = true;
		}
		if (shouldShowTutorial) {
			StartCoroutine(sceneController.DelayedShowTutorial(tutorialCanvas));
		}
		tutorialActivatedTime = shouldShowTutorial ? 0 : -1;
		shouldShowTutorial = false;
	}

	public void HidePlayerScene()
	{
		mediaPlayerCtrl.Stop();
		mediaPlayerCtrl.UnLoad ();
		SceneController.SetActiveRecursively (gameObject, false);
	}
}
