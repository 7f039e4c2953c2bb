using UnityEngine;

public class LookAtCamera : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// Aims at the point mirrored through the camera, so the forward axis faces away from the
		// viewer.
		transform.LookAt (2 * transform.position - Camera.main.transform.position);
	}
}
