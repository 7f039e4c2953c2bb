/*
 * The central navigator for the app's views and its connectivity overlay. On the first Start in a
 * process, it reports access. For launch counts under 2 it keeps the tutorial up with VR and head
 * tracking off; otherwise SelectDisplayMode restores the saved mode. SelectDisplayMode,
 * ToCategoryListScene, ToVideoListScene and ToPlayerScene hide the other views, show one, and
 * record it in showingScene. Update watches internet reachability and shows a no-connection
 * canvas: screen-space during the tutorial, worldspace with a dim plane elsewhere. On reconnect it
 * reloads the visible list. Static fields carry the chosen category and video between views.
 */
using UnityEngine;
using System.Collections;

public class SceneController : MonoBehaviour
{
	public Cardboard cardboardScript;
	public GameObject noConnectionCanvas;
	public GameObject noConnectionWorldspaceCanvas;
	public GameObject cardboardHead;
	public GameObject cardboardIconCanvas;
	public GameObject tutorialScreenDimPlaneHolder;
	public GameObject tutorialScreenDimPlaneObject;
	public TutorialSceneController tutorialSceneController;
	public CategoryListSceneController categoryListSceneController;
	public VideoListSceneController videoListSceneController;
	public PlayerSceneController playerSceneController;
	public GazeInputModule gazeInputModule;
	public UnityEngine.EventSystems.TouchInputModule touchInputModule;
	public GameObject menuBackground;
	/// <summary>
	/// PlayerSceneController reads this in Awake; it is reset from GameData.launchCount on the
	/// first Start.
	/// </summary>
	public static bool shouldShowTutorial = true;
	public static float tutorialActiveTime = 5.0f;
	float tutorialScreenDimInitAlpha = 0.7f;
	float tutorialScreenFadeOutDuration = 0.5f;
	bool showingTutorial = true;
	public static int targetCategoryId = -1;
	public static string targetCategoryName = string.Empty;
	public static string targetVideoLink = string.Empty;
	/// <summary>
	/// Static, so the Start setup runs once per process even if this component is created again.
	/// </summary>
	static bool initiated = false;
	/// <summary>
	/// Starts true, so a device that is offline at launch shows the overlay on the first Update.
	/// </summary>
	bool prevIsConnected  = true;
	bool showingNoConnect = false;
	ShowingScene showingScene = ShowingScene.None;

	public enum ShowingScene {
		None, CategoryListScene, VideoListScene, PlayerScene
	}

	void Start ()
	{
		if (!initiated) {
			initiated = true;
			RestApiHelper.access();

			// Launch counts of 0 or 1 show the tutorial; SelectDisplayMode increments the count.
			shouldShowTutorial = (GameData.launchCount < 2);
			if (shouldShowTutorial) {
				showingTutorial = true;
				Cardboard.SDK.VRModeEnabled = false;
				cardboardHead.active = false;
				cardboardScript.enabled = false;
			}else{
				SelectDisplayMode(GameData.isVrMode == 1);
			}
		}
	}

	void Update () {
		// Only state changes act here, so the overlay toggles once per drop or recovery rather
		// than every frame.
		if (prevIsConnected && Application.internetReachability == NetworkReachability.NotReachable) {
			prevIsConnected = false;
			if(showingTutorial) {
				SetActiveRecursively(noConnectionCanvas, true);
			} else {
				ShowNoConnectionWorldspaceCanvas(true);
			}
		}else if(!prevIsConnected && Application.internetReachability != NetworkReachability.NotReachable) {
			prevIsConnected = true;
			if(showingTutorial) {
				SetActiveRecursively(noConnectionCanvas, false);
			} else {
				ShowNoConnectionWorldspaceCanvas(false);
				// Lists fetched while offline are reloaded; the player view is left as it is.
				if(showingScene == ShowingScene.CategoryListScene) {
					categoryListSceneController.reloadList();
				} else if(showingScene == ShowingScene.VideoListScene) {
					videoListSceneController.reloadList();
				}
			}
		}
	}

	public IEnumerator DelayedShowTutorial(GameObject tutorialCanvas) {
		yield return new WaitForSeconds(0.2f);
		ShowTutorialScreenDimPlane(true);
		tutorialCanvas.active = true;
	}

	void ShowNoConnectionWorldspaceCanvas(bool show) {
		showingNoConnect = show;
		ShowTutorialScreenDimPlane(show);
		noConnectionWorldspaceCanvas.active = show;
	}

	void ShowTutorialScreenDimPlane(bool show) {
		// Stops a running fade first, so the fade cannot hide the plane again after this call
		// shows it.
		StopCoroutine ("DoFadeOutTutorialScreenDimPlane");
		tutorialScreenDimPlaneHolder.active = show;
		if (show) {
			Color tmp = tutorialScreenDimPlaneObject.GetComponent<Renderer>().material.color;
			tmp.a = tutorialScreenDimInitAlpha;
			tutorialScreenDimPlaneObject.GetComponent<Renderer>().material.color = tmp;
		}
	}

	IEnumerator DoFadeOutTutorialScreenDimPlane() {
		// While the no-connection overlay is up, the dim plane stays, because it backs that
		// overlay.
		if (showingNoConnect) {
			yield break;
		} else {
			noConnectionWorldspaceCanvas.active = false;
		}
		Color tmp = tutorialScreenDimPlaneObject.GetComponent<Renderer>().material.color;
		
		float t = 0.0f;
		// With a duration of 0.5 at 60 fps, t grows about 0.033 per frame, so alpha goes from 0.7
		// to 0 in about 30 frames.
		while(t < 1.0f){
			tmp.a =  Mathf.Lerp(tutorialScreenDimInitAlpha, 0.0f, t);
			tutorialScreenDimPlaneObject.GetComponent<Renderer>().material.color = tmp;
			yield return null;
			t += Time.deltaTime / tutorialScreenFadeOutDuration;
		}
		tmp.a = 0;
		tutorialScreenDimPlaneObject.GetComponent<Renderer>().material.color = tmp;
		tutorialScreenDimPlaneHolder.active = false;
	}
	
	public void FadeOutTutorialScreenDimPlane() {
		StartCoroutine ("DoFadeOutTutorialScreenDimPlane");
	}

	public void SelectDisplayMode (bool isVr)
	{
		showingTutorial = false;
		GameData.launchCount++;
		GameData.isVrMode = isVr ? 1 : 0;
		gazeInputModule.enabled = true;
		touchInputModule.enabled = false;
		tutorialSceneController.HideTutorialScene ();
		cardboardHead.active = true;
		cardboardScript.enabled = true;
		Cardboard.SDK.VRModeEnabled = isVr;
		ToCategoryListScene ();
	}
	
	public void ToCategoryListScene ()
	{
		showingScene = ShowingScene.CategoryListScene;
		// Keeps the dim plane behind a no-connection overlay that is showing.
		if (!showingNoConnect) {
			tutorialScreenDimPlaneHolder.active = false;
		}
		SetActiveRecursively (cardboardIconCanvas, true);
		targetCategoryId = -1;
		targetCategoryName = string.Empty;
		SetActiveRecursively (menuBackground, true);
		Cardboard.SDK.Recenter ();
		videoListSceneController.HideVideoListScene ();
		playerSceneController.HidePlayerScene ();
		categoryListSceneController.ShowCategoryListScene ();
	}
	
	public void ToVideoListScene ()
	{
		showingScene = ShowingScene.VideoListScene;
		if (!showingNoConnect) {
			tutorialScreenDimPlaneHolder.active = false;
		}
		SetActiveRecursively (menuBackground, true);
		Cardboard.SDK.Recenter ();
		categoryListSceneController.HideCategoryListScene ();
		playerSceneController.HidePlayerScene ();
		videoListSceneController.ShowVideoListScene ();
	}
	
	public void ToPlayerScene ()
	{
		showingScene = ShowingScene.PlayerScene;
		if (!showingNoConnect) {
			tutorialScreenDimPlaneHolder.active = false;
		}
		// The menu background is hidden only for the player view.
		SetActiveRecursively (menuBackground, false);
		Cardboard.SDK.Recenter ();
		categoryListSceneController.HideCategoryListScene ();
		videoListSceneController.HideVideoListScene ();
		playerSceneController.ShowPlayerScene();
	}
	
	public static void SetActiveRecursively (GameObject rootObject, bool active)
	{
		// Objects tagged "inactive" can be turned off here but never on, and their children are
		// not visited.
		if (rootObject.tag == "inactive") {
			if (active)
				return;
			rootObject.SetActive(false);
		} else {
			rootObject.SetActive (active);
			foreach (Transform childTransform in rootObject.transform) {
				SetActiveRecursively (childTransform.gameObject, active);
			}
		}
	}
}
