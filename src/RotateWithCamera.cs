using UnityEngine;

/// <summary>
/// Keeps this object's forward and up along the camera's forward and up each physics step.
/// </summary>
public class RotateWithCamera : MonoBehaviour
{
	void FixedUpdate ()
	{
		transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.up);
	}
}
