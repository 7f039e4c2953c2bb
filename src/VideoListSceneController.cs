/*
 * Shows the chosen category's name and rebuilds its video items each time the scene opens.
 * LoadList requests the list for SceneController.targetCategoryId, destroys every old item under
 * videoList, then clones videoItemPrefab once per video, fills the clone and starts a thumbnail
 * load for it. Escape returns to the category list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The videos of the chosen category: one item a video, made from the item prefab.
/// </summary>
public class VideoListSceneController : MonoBehaviour {

	public SceneController sceneController;
	public UnityEngine.UI.Text categoryNameLbl;
	public GameObject videoItemPrefab;
	public Transform videoList;

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			sceneController.ToCategoryListScene ();
		}
	}

	public void ShowVideoListScene () {
		SceneController.SetActiveRecursively (gameObject, true);
		categoryNameLbl.text = SceneController.targetCategoryName;
		reloadList ();
	}

	public void HideVideoListScene () {
		SceneController.SetActiveRecursively (gameObject, false);
	}

	public void reloadList () {
		StartCoroutine (LoadList ());
	}

	IEnumerator LoadList () {
		WWW www = new WWW ("http://app1.media.example/get_video_list.php?category_id=" + SceneController.targetCategoryId);
		yield return www;
		// A failed request leaves the old items in place.
		if (www.error != null) {
			www.Dispose ();
			yield break;
		}
		JSONObject json = new JSONObject (www.text);
		List<GameObject> oldItems = new List<GameObject> ();
		foreach (Transform child in videoList) {
			oldItems.Add (child.gameObject);
		}
		foreach (GameObject oldItem in oldItems) {
			Destroy (oldItem);
		}
		foreach (JSONObject video in json.list) {
			GameObject item = Instantiate (videoItemPrefab);
			// The clone has no parent until here; SetParent adds it after the items already under
			// videoList, in list order.
			item.transform.SetParent (videoList);
			MenuVideoItemController itemController = item.GetComponent<MenuVideoItemController> ();
			itemController.sceneController = sceneController;
			itemController.activeItem = true;
			itemController.SetTitle (video["title"].str);
			itemController.SetOwner (video["owner"].str);
			itemController.SetSource (video["source"].str);
			itemController.SetTargetVideo (video["key"].str);
			StartCoroutine (SpriteLoader.Loadimage (video["thumbnail"].str, itemController.setPreviewImage));
		}
		www.Dispose ();
	}
}
