/*
 * Runs one video entry in a gaze-driven menu. It shows a title, an owner, a source icon and an
 * optional preview image, and streams a preview video while the entry is gazed at. Each frame,
 * Update reads the gaze state and a static stop flag to load or unload the preview through
 * mediaPlayerCtrl, then switches the preview image and play button by player state. LoadVideo
 * turns videoKey and source into a stream link; Update uses it for previews, and ShowVideo uses it
 * to hand the link to SceneController before changing scenes. SetTargetVideo and SetSource should
 * be called before gaze or ShowVideo, since the request is built from them.
 */
using System.Collections;
using UnityEngine;

public class MenuVideoItemController : MonoBehaviour
{
    public GameObject menuItemVideoPlane;
    public SceneController sceneController;
    public MediaPlayerCtrl mediaPlayerCtrl;
    public AutoScrollLbl titleLbl;
    public AutoScrollLbl ownerLbl;
    public UnityEngine.UI.Image sourceImg;
    public Sprite emptySprite;
    public Sprite youtubeSprite;
    public Sprite facebookSprite;
    public UnityEngine.UI.Image previewImage;
    public GameObject playButton;
    private bool isGazed = false;
    /// <summary>
    /// Stops a new load from starting every frame while gazed; it is cleared when gaze ends or
    /// previews are stopped.
    /// </summary>
    private bool previewVideoLoaded = false;
    public bool activeItem = false;
    /// <summary>
    /// Shared by every instance; while it is true, each item stops and unloads its preview on every
    /// frame.
    /// </summary>
    public static bool stopAllPreviewVideo = false;

    private bool hasPreviewImage = false;

    /// <summary>
    /// Holds the Time.time at which gaze began, or -1 when the item is not gazed or the play button
    /// has already been hidden.
    /// </summary>
    private float gazeTime = -1f;
    private float hidePlayButtonWaitTime = 5f;
    private bool canHidePlayButton = true;
    private string videoKey = string.Empty;
    private string source = string.Empty;

    private void Update()
    {
        if (stopAllPreviewVideo)
        {
            mediaPlayerCtrl.Stop();
            mediaPlayerCtrl.UnLoad();
            menuItemVideoPlane.SetActive(false);
            previewVideoLoaded = false;
        }
        else if (isGazed && !previewVideoLoaded && activeItem)
        {
            // This is set before the coroutine starts so later frames send no more requests. The
            // failure callback is empty and leaves it true, so a failed load is only retried after
            // gaze leaves and comes back.
            previewVideoLoaded = true;
            Debug.Log("load preview");

            StartCoroutine(LoadVideo(delegate (string videoLink)
            {
                mediaPlayerCtrl.Load(videoLink);
                menuItemVideoPlane.SetActive(true);
            }, delegate ()
            {
            }));
        }
        else if (!isGazed)
        {
            previewVideoLoaded = false;
            mediaPlayerCtrl.Stop();
            mediaPlayerCtrl.UnLoad();
            menuItemVideoPlane.SetActive(false);
        }

        if (mediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            previewImage.gameObject.SetActive(false);

            // Example: if gaze began at t=10, the button hides on the first playing frame after
            // t=15. Resetting gazeTime stops the hide from repeating.
            if (gazeTime > 0 && Time.time > gazeTime + hidePlayButtonWaitTime && canHidePlayButton)
            {
                SceneController.SetActiveRecursively(playButton, false);
                gazeTime = -1f;
            }
        }
        else
        {
            // With no preview image set, the image stays hidden; the play button comes back
            // whenever playback is not running.
            previewImage.gameObject.SetActive(hasPreviewImage);
            SceneController.SetActiveRecursively(playButton, true);
        }
    }

    public void PlayButtonGazed(bool b)
    {
        // While the play button itself is gazed, it is never auto-hidden.
        canHidePlayButton = !b;
    }


    private void OnDisable()
    {
        mediaPlayerCtrl.Stop();
        mediaPlayerCtrl.UnLoad();
    }

    private void OnDestroy()
    {
        mediaPlayerCtrl.Stop();
        mediaPlayerCtrl.UnLoad();
        // Releases the shared ShowVideo lock so another item can start a load.
        startLoadingVideo = false;
    }

    public void SetTitle(string targetTitle)
    {
        titleLbl.setText(targetTitle);
    }

    public void SetOwner(string targetOwner)
    {
        ownerLbl.setText(targetOwner);
    }

    public void SetSource(string targetSource)
    {
        this.source = targetSource;

        // Any other value, including empty, falls back to emptySprite.
        if (source == "youtube")
            sourceImg.sprite = youtubeSprite;
        else if (source == "facebook")
            sourceImg.sprite = facebookSprite;
        else
            sourceImg.sprite = emptySprite;
    }

    public void SetTargetVideo(string targetVideoKey)
    {
        this.videoKey = targetVideoKey;
    }

    public void SetColor(Color color)
    {
        GetComponent<UnityEngine.UI.Image>().color = color;
    }

    public void setPreviewImage(Sprite sprite)
    {
        if (sprite != null)
        {
            previewImage.sprite = sprite;
            previewImage.color = Color.white;
            previewImage.gameObject.SetActive(true);
            hasPreviewImage = true;
        }
        else
        {
            previewImage.gameObject.SetActive(false);
            hasPreviewImage = false;
        }
    }

    public void SetGazedAt(bool gazedAt)
    {
        isGazed = gazedAt;

        if (gazedAt)
        {
            gazeTime = Time.time;
        }
        else
        {
            gazeTime = -1f;
        }
    }

    public void Triggered()
    {

    }

    /// <summary>
    /// Requests JSON built from videoKey and source and passes its string "url" field to onLoaded.
    /// A network error, or a url that is missing, not a string or empty, calls onFailed instead.
    /// </summary>
    IEnumerator LoadVideo(System.Action<string> onLoaded, System.Action onFailed)
    {
        WWW www = new WWW("http://app1.media.example/get_mp4_stream.php?v=" + videoKey + "&source=" + source);
        yield return www;

        if (www.error != null)
        {
            www.Dispose();
            onFailed.Invoke();
            yield break;
        }

        string videoLink = string.Empty;

        JSONObject json = new JSONObject(www.text);

        if (json.keys.Contains("url") && json["url"].type == JSONObject.Type.STRING)
        {
            videoLink = json["url"].str;
        }

        if (!string.IsNullOrEmpty(videoLink))
        {
            onLoaded.Invoke(videoLink);
        }
        else
        {
            onFailed.Invoke();
        }

        www.Dispose();
    }

    /// <summary>
    /// Shared by all items so only one ShowVideo request runs at a time. It is cleared on failure
    /// or when any item is destroyed, not after success.
    /// </summary>
    private static bool startLoadingVideo = false;

    public void ShowVideo()
    {
        if (!startLoadingVideo)
        {
            startLoadingVideo = true;

            StartCoroutine(LoadVideo(delegate (string videoLink)
            {
                // Stores the link in a static SceneController field before the scene change.
                SceneController.targetVideoLink = videoLink;
                mediaPlayerCtrl.Stop();
                mediaPlayerCtrl.UnLoad();
                sceneController.ToPlayerScene();
            }, delegate ()
            {
                startLoadingVideo = false;
            }));
        }
    }


}
