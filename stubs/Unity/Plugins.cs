// Stand-ins for the plug-ins the game calls: the Cardboard SDK (Cardboard, GazeInputModule), the
// video plug-in (MediaPlayerCtrl) and the JSON library (JSONObject, parsed by System.Text.Json).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class Cardboard : MonoBehaviour
{
	public static Cardboard SDK;
	public bool VRModeEnabled = true;

	public Cardboard () { SDK = this; }

	/// <summary>Turns the main camera back to yaw 0, keeping its pitch.</summary>
	public void Recenter ()
	{
		Transform head = Camera.main.transform;
		head.rotation = Quaternion.Euler (head.eulerAngles.x, 0, 0);
	}
}

public class GazeInputModule : UnityEngine.EventSystems.BaseInputModule { }

/// <summary>Load GETs the video: PLAYING once it arrives, ERROR when it fails.</summary>
public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE { NOT_READY, PLAYING, PAUSED, STOPPED, ERROR }

	MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
	WWW video;

	public void Load (string url)
	{
		state = MEDIAPLAYER_STATE.NOT_READY;
		video = new WWW (url);
	}

	public MEDIAPLAYER_STATE GetCurrentState ()
	{
		if (video != null && video.isDone) {
			state = video.error == null ? MEDIAPLAYER_STATE.PLAYING : MEDIAPLAYER_STATE.ERROR;
			video = null;
		}
		return state;
	}

	public void Play () { state = MEDIAPLAYER_STATE.PLAYING; }
	public void Pause () { state = MEDIAPLAYER_STATE.PAUSED; }
	public void Stop () { state = MEDIAPLAYER_STATE.STOPPED; }

	public void UnLoad ()
	{
		video = null;
		state = MEDIAPLAYER_STATE.NOT_READY;
	}

	public void CallDestroy () { UnLoad (); }
}

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type;
	public string str;
	public float n;
	public List<string> keys = new List<string> ();
	public List<JSONObject> list = new List<JSONObject> ();

	public JSONObject (string text) : this (JsonDocument.Parse (text).RootElement) { }

	JSONObject (JsonElement e)
	{
		switch (e.ValueKind) {
		case JsonValueKind.String: type = Type.STRING; str = e.GetString (); break;
		case JsonValueKind.Number: type = Type.NUMBER; n = e.GetSingle (); break;
		// True and false both give BOOL here with the value dropped, while the JSONObject library
		// keeps which one it was in its b field.
		case JsonValueKind.True: case JsonValueKind.False: type = Type.BOOL; break;
		case JsonValueKind.Object:
			type = Type.OBJECT;
			foreach (JsonProperty p in e.EnumerateObject ()) {
				keys.Add (p.Name);
				list.Add (new JSONObject (p.Value));
			}
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			list = e.EnumerateArray ().Select (v => new JSONObject (v)).ToList ();
			break;
		}
	}

	/// <summary>
	/// A missing key gives IndexOf -1, so this indexer throws, while the JSONObject library's
	/// indexer returns null.
	/// </summary>
	public JSONObject this[string key] { get { return list[keys.IndexOf (key)]; } }
}
