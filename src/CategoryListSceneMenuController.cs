/*
 * Keeps the menu facing directly away from the main camera. On enable and on ResetPosition it
 * rotates so its forward points from the camera toward it, and ResetPosition first moves it back
 * to originPosition.
 */
using UnityEngine;

public class CategoryListSceneMenuController : MonoBehaviour {

	private Vector3 originPosition;
	private Vector3 endPosition;
	private float moveSpeed = 12f;

	void OnEnable () {
		transform.rotation = Quaternion.LookRotation (transform.position - Camera.main.transform.position);
	}

	void OnDisable () {
	}

	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ResetPosition() {
		transform.position = originPosition;
		transform.rotation = Quaternion.LookRotation (transform.position - Camera.main.transform.position);
	}

}
