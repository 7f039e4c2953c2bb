/*
 * Each frame places this object on the line from the parent (fuseParent, or else its transform
 * parent) toward the main camera, fuseDistance away, and turns it to face the same way as the
 * camera.
 */
using UnityEngine;

public class FuseImageController : MonoBehaviour {

	public GameObject fuseParent;

	private float fuseDistance;
	private GameObject parentObj;

	void Awake () {
		if (fuseParent) {
			parentObj = fuseParent;
		} else {
			parentObj = transform.parent.gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 parentPosition = parentObj.transform.position;
		Vector3 cameraPosition = Camera.main.transform.position;
		Vector3 direction = cameraPosition - parentPosition;
		// Normalizing makes the offset exactly fuseDistance long, whatever the camera's distance.
		direction.Normalize ();
		direction *= fuseDistance;
		Vector3 result = parentPosition + direction;
		transform.position = result;
		transform.LookAt (transform.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.up);
	}
}
