/*
 * Fills the category labels from the server's list and, on a pick, stores that category's id and
 * name in SceneController's static fields before switching to the video list. The list reloads
 * through a coroutine each time the scene is shown. categoryIds stays index-aligned with the
 * labels, so SelectCategory(i) pairs label i with id i.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The category list: fills the fixed category labels from the server and opens the chosen
/// category's videos.
/// </summary>
public class CategoryListSceneController : MonoBehaviour {

	public SceneController sceneController;
	public UnityEngine.UI.Text[] categoryLbls;
	int[] categoryIds = new int[0];
	Quaternion initRotation;

	void Awake () {
		initRotation = transform.rotation;
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}
	}

	public void ShowCategoryListScene () {
		SceneController.SetActiveRecursively (gameObject, true);
		reloadList ();
	}

	public void HideCategoryListScene () {
		SceneController.SetActiveRecursively (gameObject, false);
	}

	public void ResetRotation () {
		transform.rotation = initRotation;
	}

	public void reloadList () {
		StartCoroutine (LoadList ());
	}

	IEnumerator LoadList () {
		WWW www = new WWW ("http://app1.media.example/get_category_list.php");
		yield return www;
		if (www.error != null) {
			www.Dispose ();
			yield break;
		}
		JSONObject json = new JSONObject (www.text);
		// categoryIds has one slot per entry: with 4 entries and 6 labels, labels 4 and 5 are
		// hidden, and entries beyond the label count get no id and no label.
		categoryIds = new int[json.list.Count];
		for (int i = 0; i < categoryLbls.Length; i++) {
			// Labels past the end of the list are hidden.
			categoryLbls[i].gameObject.SetActive (i < json.list.Count);
			if (i < json.list.Count) {
				categoryIds[i] = (int)json.list[i]["id"].n;
				categoryLbls[i].text = json.list[i]["name"].str;
			}
		}
		www.Dispose ();
	}

	public void SelectCategory (int index) {
		SceneController.targetCategoryId = categoryIds[index];
		SceneController.targetCategoryName = categoryLbls[index].text;
		sceneController.ToVideoListScene ();
	}
}
