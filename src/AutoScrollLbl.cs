/*
 * Scrolls a UI text line sideways as a marquee when it is too wide for its rect, using two copies
 * of the text placed end to end. setText decides whether scrolling is needed and lays out both
 * labels. Update then moves both labels left each frame; when the leading label reaches the start
 * x, it pauses and moves the other label back behind it. Awake must run before setText, which
 * relies on the start x recorded there.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoScrollLbl : MonoBehaviour {
	public Text lbl1;
	public Text lbl2;
	private bool shouldScroll = false;
	private float initLblPosX = 0;
	private Vector2 backPos = new Vector2 ();
	public float scrollPauseTime = 1.5f;
	/// <summary>
	/// 2 means Update waits for lbl1 to reach the start x; 1 means it waits for lbl2.
	/// </summary>
	private int scrollFront = 2;//which one is in front.
	public float scrollSpeed = .05f;
	private float scrollPauseTimeElapsed = -1;//-1 for not pausing but we want to scroll it. 0 for just initialize. Like 1.5 action about to start.

	// Use this for initialization
	void Awake () {
		initLblPosX = lbl1.GetComponent<RectTransform>().anchoredPosition.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (shouldScroll) {
			// Counts from 0 up past scrollPauseTime and then stays above it, so scrolling resumes;
			// -1 skips the pause.
			if (scrollPauseTimeElapsed >= 0 && scrollPauseTimeElapsed <= scrollPauseTime) {
				scrollPauseTimeElapsed += Time.deltaTime;
			} else {
				if(scrollFront == 2) {
					// Right after setText, lbl1 already sits at the start, so this fires on the
					// first frame and starts a pause.
					if(lbl1.GetComponent<RectTransform>().anchoredPosition.x <= initLblPosX) {
						scrollFront = 1;
						scrollPauseTimeElapsed = 0;
						lbl2.GetComponent<RectTransform>().anchoredPosition = backPos;
					}
				} else if(scrollFront == 1) {
					if(lbl2.GetComponent<RectTransform>().anchoredPosition.x <= initLblPosX) {
						scrollFront = 2;
						scrollPauseTimeElapsed = 0;
						lbl1.GetComponent<RectTransform>().anchoredPosition = backPos;
					}
				}
				Vector2 temp1 = lbl1.GetComponent<RectTransform>().anchoredPosition;
				// Moves a fixed amount per frame, not scaled by Time.deltaTime.
				temp1.x -= scrollSpeed;
				lbl1.GetComponent<RectTransform>().anchoredPosition = temp1;
				Vector2 temp2 = lbl2.GetComponent<RectTransform>().anchoredPosition;
				temp2.x -= scrollSpeed;
				lbl2.GetComponent<RectTransform>().anchoredPosition = temp2;
			}
		}
	}
	
	public void setText(string text){
		lbl1.text = text;
		lbl2.text = string.Empty;
		// Scrolls only when the text's preferred width is larger than the rect's width.
		if (lbl1.preferredWidth > lbl1.GetComponent<RectTransform> ().sizeDelta.x) {
			lbl1.text = text + "     ";
			lbl2.text = text + "     ";
			lbl2.enabled = true;
			shouldScroll = true;
			Vector2 temp = lbl1.GetComponent<RectTransform>().anchoredPosition;
			temp.x = initLblPosX;
			lbl1.GetComponent<RectTransform>().anchoredPosition = temp;
			backPos = lbl1.GetComponent<RectTransform>().anchoredPosition;
			// One scaled text width (spaces included) right of the start, so the second copy
			// follows directly after the first.
			backPos.x = initLblPosX + lbl1.preferredWidth * lbl1.GetComponent<RectTransform>().localScale.x;
			lbl2.GetComponent<RectTransform>().anchoredPosition = backPos;
			scrollFront = 2;
			scrollPauseTimeElapsed = -1;
		} else {
			Vector2 temp = lbl1.GetComponent<RectTransform>().anchoredPosition;
			temp.x = initLblPosX;
			lbl1.GetComponent<RectTransform>().anchoredPosition = temp;
			lbl2.GetComponent<RectTransform>().anchoredPosition = temp;
			lbl2.enabled = false;
			shouldScroll = false;
			backPos = lbl1.GetComponent<RectTransform>().anchoredPosition;
			backPos.x = 0;
		}
	}
}
