// The example host's scene: builds what the Unity scene held, wires every field the scripts
// use, and does what the scene's event triggers would on gaze and click. Blank sprites stand for
// missing art.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>An event trigger: the method its target gets on gaze enter and exit, and on click.</summary>
public class Trigger : Component
{
	/// <summary>
	/// SendMessage goes to this component's GameObject, so every component there with a method of
	/// the given name is called, not only target.
	/// </summary>
	public Component target;
	/// <summary>
	/// Null means the event does nothing here; Gaze calls onGaze with true when the gaze enters
	/// this object and with false when it leaves, and Click calls onClick with clickArg.
	/// </summary>
	public string onGaze, onClick;
	public object clickArg;
}

public class Scene
{
	/// <summary>
	/// Objects under the gaze, from the gazed object up to its root in that order; Gaze replaces
	/// the list whole and Click searches it front to back.
	/// </summary>
	List<GameObject> gazed = new List<GameObject> ();

	/// <summary>
	/// Everything is built before the first Engine.Frame, so no script method runs here; objects
	/// made active wake on that first frame, and those made inactive wake only when something
	/// activates them.
	/// </summary>
	public Scene ()
	{
		var cardboard = Add<Cardboard> ("Cardboard", null);
		var head = Make ("Head", cardboard.transform);
		// The first Camera constructed becomes Camera.main, which the host rotates for look
		// commands.
		Add<Camera> ("Main Camera", head.transform);
		var gazeInput = Add<GazeInputModule> ("EventSystem", null);
		gazeInput.enabled = false;
		var scene = Add<SceneController> ("SceneController", null);
		scene.cardboardScript = cardboard;
		scene.cardboardHead = head;
		scene.gazeInputModule = gazeInput;
		scene.touchInputModule = gazeInput.gameObject.AddComponent<UnityEngine.EventSystems.TouchInputModule> ();

		scene.tutorialSceneController = Add<TutorialSceneController> ("Tutorial", null);
		Transform tutorial = scene.tutorialSceneController.transform;
		var modeSelect = Make ("ModeSelectCanvas", tutorial);
		var vrCanvas = Make ("VRModeCanvas", tutorial, false);
		var normalCanvas = Make ("NormalModeCanvas", tutorial, false);
		foreach (var type in new[] { DisplayModeSelectButtonController.DisplayModeSelectButtonType.VrMode, DisplayModeSelectButtonController.DisplayModeSelectButtonType.NormalMode }) {
			var button = Add<DisplayModeSelectButtonController> (type == DisplayModeSelectButtonController.DisplayModeSelectButtonType.VrMode ? "VRButton" : "NormalButton", modeSelect.transform);
			button.buttonType = type;
			button.sceneController = scene;
			button.modeSelectCanvas = modeSelect;
			button.vrModeCanvas = vrCanvas;
			button.normalModeCanvas = normalCanvas;
			// Clicking a mode button sends Triggered with a null argument.
			On (button.gameObject, button, null, "Triggered");
		}
		// Both buttons are named StartButton, and Find counts only active objects, so with one
		// canvas shown "gaze StartButton" finds that canvas's button.
		On (Make ("StartButton", vrCanvas.transform), scene, null, "SelectDisplayMode", true);
		On (Make ("StartButton", normalCanvas.transform), scene, null, "SelectDisplayMode", false);

		// The category list, video list and player roots start inactive and wake only when shown.
		var categories = scene.categoryListSceneController = Add<CategoryListSceneController> ("CategoryList", null, false);
		categories.sceneController = scene;
		categories.categoryLbls = new Text[6];
		for (int i = 0; i < 6; i++) {
			// Two rows of three: x is i % 3 - 1, and y is 0.4 for i below 3 and -0.4 otherwise, so
			// slot 4 sits at (0, -0.4, 2).
			Text slot = categories.categoryLbls[i] = Label ("Category", categories.transform, new Vector3 (i % 3 - 1, i < 3 ? 0.4f : -0.4f, 2));
			slot.gameObject.AddComponent<LookAtCamera> ();
			// Clicking slot i sends SelectCategory(i), which looks up categoryIds[i].
			On (slot.gameObject, categories, null, "SelectCategory", i);
		}
		var categoryMenu = Add<CategoryListSceneMenuController> ("Menu", categories.transform);
		categoryMenu.transform.position = new Vector3 (0, -1, 2);
		var recenter = Add<CategoryListSceneMenuButtonController> ("RecenterButton", categoryMenu.transform);
		recenter.transform.position = categoryMenu.transform.position;
		recenter.categoryListSceneMenuController = categoryMenu;
		recenter.categoryListSceneController = categories;
		// Fuse also puts the gaze trigger on the recenter button itself.
		recenter.fuseImage = Fuse (recenter);

		var videos = scene.videoListSceneController = Add<VideoListSceneController> ("VideoList", null, false);
		videos.sceneController = scene;
		videos.categoryNameLbl = Label ("CategoryName", videos.transform, new Vector3 (0, 1, 2));
		videos.videoList = Make ("Items", videos.transform).transform;
		// Only the holder is inactive and the item under it stays active, so the prefab never
		// wakes, yet each clone, made without a parent, wakes at once and can be found by "gaze
		// VideoItem".
		var holder = Make ("ItemHolder", videos.transform, false);
		holder.tag = "inactive";
		var item = Add<MenuVideoItemController> ("VideoItem", holder.transform);
		videos.videoItemPrefab = item.gameObject;
		item.transform.position = new Vector3 (0, 0, 2);
		item.gameObject.AddComponent<LookAtCamera> ();
		item.menuItemVideoPlane = Make ("VideoPlane", item.transform, false);
		item.mediaPlayerCtrl = item.menuItemVideoPlane.AddComponent<MediaPlayerCtrl> ();
		item.previewImage = Add<Image> ("Preview", item.transform);
		item.titleLbl = ScrollLabel ("Title", item.transform);
		item.ownerLbl = ScrollLabel ("Owner", item.transform);
		item.sourceImg = Add<Image> ("Source", item.transform);
		item.emptySprite = Blank ("empty");
		item.youtubeSprite = Blank ("youtube");
		item.facebookSprite = Blank ("facebook");
		item.playButton = Make ("PlayButton", item.transform);
		// Instantiate remaps references inside the cloned tree, so each clone's triggers target
		// that clone's own controller.
		On (item.gameObject, item, "SetGazedAt", "Triggered");
		// Gazing at a play button also puts the gaze on its item, so both get their gaze call; a
		// click then sends ShowVideo, since Click takes the nearest trigger that has an onClick.
		On (item.playButton, item, "PlayButtonGazed", "ShowVideo");

		var player = scene.playerSceneController = Add<PlayerSceneController> ("Player", null, false);
		player.sceneController = scene;
		player.mediaPlayerCtrl = Add<MediaPlayerCtrl> ("Screen", player.transform);
		player.loadingImg = Add<Image> ("Spinner", player.transform);
		player.loadingImg.sprite = Blank ("spinner");
		player.tutorialCanvas = Make ("PlayerTutorial", player.transform, false);
		player.tutorialCanvas.tag = "inactive";
		var playerMenu = Add<PlayerSceneMenuController> ("Menu", player.transform);
		playerMenu.transform.position = new Vector3 (0, -1, 1.5f);
		playerMenu.canvasGroup = playerMenu.gameObject.AddComponent<CanvasGroup> ();
		foreach (var type in new[] { PlayerSceneMenuButtonController.PlayerSceneButtonType.Home, PlayerSceneMenuButtonController.PlayerSceneButtonType.Back, PlayerSceneMenuButtonController.PlayerSceneButtonType.Recenter, PlayerSceneMenuButtonController.PlayerSceneButtonType.Pause }) {
			var button = Add<PlayerSceneMenuButtonController> (type + "Button", playerMenu.transform);
			// x steps by 0.4 with the enum value, starting from -0.6 at value 0.
			button.transform.position = new Vector3 ((int)type * 0.4f - 0.6f, -1, 1.5f);
			button.buttonType = type;
			button.playerSceneMenuController = playerMenu;
			button.sceneController = scene;
			button.mediaPlayerCtrl = player.mediaPlayerCtrl;
			button.pauseImg = Blank ("pause");
			button.playImg = Blank ("play");
			if (type == PlayerSceneMenuButtonController.PlayerSceneButtonType.Pause)
				Add<Image> ("Icon", button.transform);
			button.fuseImage = Fuse (button);
		}

		scene.noConnectionCanvas = Add<NoConnectionCanvasController> ("NoConnectionCanvas", null, false).gameObject;
		Label ("Message", scene.noConnectionCanvas.transform, new Vector3 ()).text = "No internet connection";
		scene.noConnectionWorldspaceCanvas = Add<NoConnectionWorldspaceCanvasController> ("NoConnectionWorldspaceCanvas", null, false).gameObject;
		Label ("Message", scene.noConnectionWorldspaceCanvas.transform, new Vector3 ()).text = "No internet connection";
		scene.tutorialScreenDimPlaneHolder = Add<RotateWithCamera> ("DimPlaneHolder", null, false).gameObject;
		scene.tutorialScreenDimPlaneObject = Add<Renderer> ("DimPlane", scene.tutorialScreenDimPlaneHolder.transform).gameObject;
		scene.cardboardIconCanvas = Make ("CardboardIconCanvas", null, false);
		var modeSwitch = Add<DisplayModeSwitchButtonController> ("SwitchButton", scene.cardboardIconCanvas.transform);
		modeSwitch.cardboardScript = cardboard;
		((RectTransform)modeSwitch.transform).sizeDelta = new Vector2 (100, 100);
		scene.menuBackground = Make ("MenuBackground", null, false);
	}

	/// <summary>
	/// A new object starts active, so only active false changes anything, and before the first
	/// frame that calls no script method because no behaviour has woken yet.
	/// </summary>
	static GameObject Make (string name, Transform parent, bool active = true)
	{
		var go = new GameObject (name);
		go.transform.SetParent (parent);
		go.SetActive (active);
		return go;
	}

	static T Add<T> (string name, Transform parent, bool active = true) where T : Component, new()
	{
		return Make (name, parent, active).AddComponent<T> ();
	}

	/// <summary>
	/// Only the name is set, and Show prints that name for the image.
	/// </summary>
	static Sprite Blank (string name) { return new Sprite { name = name }; }

	static Text Label (string name, Transform parent, Vector3 position)
	{
		var label = Add<Text> (name, parent);
		label.transform.position = position;
		((RectTransform)label.transform).sizeDelta = new Vector2 (300, 40);
		return label;
	}

	static AutoScrollLbl ScrollLabel (string name, Transform parent)
	{
		var label = Add<AutoScrollLbl> (name, parent);
		label.lbl1 = Label ("Text", label.transform, new Vector3 ());
		label.lbl2 = Label ("Text", label.transform, new Vector3 ());
		return label;
	}

	/// <summary>A gaze button's fuse ring, kept facing the viewer; the button fires when it fills.</summary>
	static Image Fuse (MonoBehaviour button)
	{
		var fuse = Add<Image> ("Fuse", button.transform);
		fuse.sprite = Blank ("fuse");
		// The ring starts empty, so Show prints "fill 0.00" until something fills it.
		fuse.fillAmount = 0;
		fuse.gameObject.AddComponent<FuseImageController> ();
		// The trigger sits on the button, not on the ring, so gazing at either reaches the button,
		// because the ring's gaze also covers its parent.
		On (button.gameObject, button, "SetGazedAt", "Triggered");
		return fuse;
	}

	static void On (GameObject go, Component target, string onGaze, string onClick, object clickArg = null)
	{
		// Gaze and Click read only an object's first Trigger, through GetComponent.
		var trigger = go.AddComponent<Trigger> ();
		trigger.target = target;
		trigger.onGaze = onGaze;
		trigger.onClick = onClick;
		trigger.clickArg = clickArg;
	}

	public GameObject Find (string name, int n)
	{
		// n counts from 1 over active objects in creation order, with clones last; an n past the
		// count, or of 0 or less, gives null, e.g. "gaze VideoItem 3" while two items are shown.
		return GameObject.all.Where (g => g.name == name && g.activeInHierarchy).ElementAtOrDefault (n - 1);
	}

	/// <summary>As in Unity, the gaze is also on each parent of the object it is on.</summary>
	public void Gaze (GameObject target)
	{
		var chain = new List<GameObject> ();
		// A null target gives an empty chain, so the loop below sends every gazed object its exit.
		for (Transform t = target == null ? null : target.transform; t != null; t = t.parent)
			chain.Add (t.gameObject);
		// Only objects leaving or entering the chain get a call, exits first: moving from a play
		// button to its item sends false to the play button alone, since the item and its parents
		// stay gazed.
		foreach (GameObject go in gazed.Except (chain).Concat (chain.Except (gazed)).ToList ()) {
			var trigger = go.GetComponent<Trigger> ();
			if (trigger != null && trigger.onGaze != null)
				trigger.target.gameObject.SendMessage (trigger.onGaze, chain.Contains (go));
		}
		gazed = chain;
	}

	public void Click ()
	{
		// The innermost gazed object with an onClick wins; a method without parameters is called
		// without clickArg.
		var trigger = gazed.Select (g => g.GetComponent<Trigger> ()).FirstOrDefault (t => t != null && t.onClick != null);
		if (trigger != null)
			trigger.target.gameObject.SendMessage (trigger.onClick, trigger.clickArg);
	}

	/// <summary>Each active object, indented, with what it shows.</summary>
	public void Show (Transform t, string indent)
	{
		// An inactive object is skipped along with its whole subtree.
		if (!t.gameObject.activeSelf) return;
		string line = indent + t.gameObject.name;
		foreach (Component c in t.gameObject.GetComponents<Component> ()) {
			if (c is Text text && text.enabled) line += " \"" + text.text + "\"";
			// A null or destroyed sprite prints "none", and fill is printed only when it is not 1,
			// e.g. "sprite fuse fill 0.00".
			if (c is Image image) line += " sprite " + (image.sprite ? image.sprite.name : "none") + (image.fillAmount != 1 ? " fill " + image.fillAmount.ToString ("F2") : "");
			if (c is CanvasGroup group) line += " alpha " + group.alpha.ToString ("F2");
			if (c is Renderer renderer) line += " alpha " + renderer.material.color.a.ToString ("F2");
			if (c is MediaPlayerCtrl media) line += " " + media.GetCurrentState ();
		}
		// Position and angles are printed only when they are not zero.
		if (t.position != new Vector3 ()) line += " at " + t.position;
		if (t.eulerAngles != new Vector3 ()) line += " angles " + t.eulerAngles;
		System.Console.WriteLine (line);
		foreach (Transform child in t)
			Show (child, indent + "  ");
	}
}
