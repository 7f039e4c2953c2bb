using UnityEngine;

/// <summary>
/// Keeps this object's forward and up both along the camera's forward each physics step.
/// </summary>
public class RotateWithCamera : MonoBehaviour
{
	void FixedUpdate ()
	{
		transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.forward);
	}
}
