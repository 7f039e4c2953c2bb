/*
 * Each frame, it places this canvas 1.1 units from its anchor, in the direction the main camera
 * faces horizontally, and turns it to match the camera's yaw.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoConnectionWorldspaceCanvasController : MonoBehaviour
{
	float canvasDistance = 1.1f;

	void Update ()
	{
		float rotY = Camera.main.transform.eulerAngles.y;
		double rad = rotY * System.Math.PI / 180;
		// For example, a yaw of 90 degrees gives (1.1, 0, 0), straight along local +x.
		Vector3 pos = new Vector3 (canvasDistance * (float)System.Math.Sin (rad), 0, canvasDistance * (float)System.Math.Cos (rad));
		transform.GetComponent<RectTransform> ().anchoredPosition3D = pos;
		transform.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0, rotY, 0);
	}
}
