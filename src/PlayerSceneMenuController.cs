/*
 * Shows a floating menu only while the camera pitches down between 20 and 45 degrees. It fades the
 * menu in and out with coroutines started by name, so StopCoroutine can cancel them. While the
 * menu is fully transparent, it drifts to follow the camera's yaw at originPosition's offset
 * rotated about Y. Each enable resets it to its start position at full alpha.
 */
using UnityEngine;
using System.Collections;

public class PlayerSceneMenuController : MonoBehaviour
{
	float moveSpeed = 12.0f;
	Vector3 originPosition;
	Vector3 endPosition;
	float fadeInDuration = 0.25f;
	float fadeOutDuration = 0.5f;
	float fadeOutWaitDuration = 1.0f;
	float enableShowDuration = 5.0f;
	float enableTime;
	public CanvasGroup canvasGroup;
	bool startedShowing;

	void OnEnable ()
	{
		transform.position = originPosition;
		transform.rotation = Quaternion.LookRotation (transform.position - Camera.main.transform.position);
		startedShowing = true;
		canvasGroup.alpha = 1;
		enableTime = Time.time;
	}

	void OnDisable ()
	{
		canvasGroup.alpha = 0; 
	}

	void Awake ()
	{
		originPosition = transform.position;
	}

	void Update ()
	{
		float rotX = Camera.main.transform.eulerAngles.x;
		// A pitch of 30 (looking down) falls in the 20 to 45 show band; looking up gives values
		// near 360, which are outside it.
		if (rotX <= 0)
			rotX += 360;

		if (rotX > 20 && rotX < 45) {
			if (!startedShowing) {
				StopCoroutine ("FadeOut");
				StartCoroutine ("FadeIn");
			}
		}else{
			if (startedShowing) {
				StopCoroutine ("FadeIn");
				StartCoroutine ("FadeOut");
			}
			if(canvasGroup.alpha == 0){
				endPosition = Quaternion.Euler (0, Camera.main.transform.eulerAngles.y, 0) * originPosition;	
				transform.position = Vector3.Lerp (transform.position, endPosition, moveSpeed * Time.deltaTime);	
				transform.rotation = Quaternion.LookRotation (transform.position - Camera.main.transform.position);
			}
		} 
	}

	public void ResetPosition() {
		transform.position = originPosition;
		transform.rotation = Quaternion.LookRotation (transform.position - Camera.main.transform.position);
	}

	IEnumerator FadeIn ()
	{
		startedShowing = true;
		while (canvasGroup.alpha < 1) {
			canvasGroup.alpha += Time.deltaTime / fadeInDuration;
			yield return null;
		}
		canvasGroup.alpha = 1;
	}
	
	IEnumerator FadeOut ()
	{
		// Within enableShowDuration (5 seconds) of enabling, the coroutine ends at once without
		// clearing startedShowing, so Update restarts it each frame until that time passes.
		while (Time.time < enableTime + enableShowDuration) {
			yield break;
		}
		startedShowing = false;
		yield return new WaitForSeconds (fadeOutWaitDuration);
		while (canvasGroup.alpha > 0) {
			canvasGroup.alpha -= Time.deltaTime / fadeOutDuration;
			yield return null;
		}
		canvasGroup.alpha = 0;
	}
}
