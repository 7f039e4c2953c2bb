/*
 * Sends tracking events to a fixed REST endpoint as HTTP GET requests. baseUrl builds a query
 * string with the API version, app id, device type, a Unix timestamp, the Android secure
 * android_id, Unity's device identifier and an app version. access and purchase append event
 * fields, escape the whole URL, and fire the request on a new background thread that only logs the
 * outcome.
 */
using UnityEngine;
using System;
using System.Net;
using System.Threading;

public sealed class RestApiHelper
{
	static string restApiUrl = "http://mobile.tracker.example/trk/rest.php";
	static string restApiVersion = "1";
	static string appId = "YOUR_APP_ID";

	static string getDeviceType()
	{
		return "android";
	}
	
	static int getCurrentTimeStamp()
	{
		// Seconds since the Unix epoch in UTC, truncated to int.
		return  (int)(DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0)).TotalSeconds;
	}
	
	static string getAdId()
	{
		// Reads Settings.Secure android_id through the current Android activity's content
		// resolver, so this needs an Android runtime.
		AndroidJavaClass uPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = uPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject currentActivityObject = context.Call<AndroidJavaObject>("getContentResolver");
		
		AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
		return secure.CallStatic<string>("getString",currentActivityObject,"android_id");
	}

	static string getVendorId()
	{
		return UnityEngine.SystemInfo.deviceUniqueIdentifier;
	}

	static void urlRequest(string url)
	{
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
		try {
			using (WebResponse res = req.GetResponse()) {
				Debug.Log("url request: " + url);
			}
		} catch (WebException e) {
			Debug.Log("url request failed: " + url + ": " + e.Message);
		}
	}

	static void sendUrlRequest(string url)
	{
		// Each request gets its own thread, so callers do not wait on the network; a WebException
		// is logged rather than passed up.
		ThreadStart tstart = delegate {
			urlRequest(url);
		};
		Thread urlRequestThread  = new Thread(tstart);
		urlRequestThread.Start();
	}
	
	static string baseUrl()
	{
		return string.Format ("{0}?v={1}&appid={2}&t={3}&ts={4}&gudid={5}&adid={6}&vid={7}&app_version={8}"
			, restApiUrl, restApiVersion, appId, getDeviceType(), getCurrentTimeStamp(), getAdId(), getAdId(), getVendorId(), "1.0.0");
	}

	public static void access()
	{
		string url = string.Format ("{0}&event=access", baseUrl());
		url = Uri.EscapeUriString(url);
		sendUrlRequest (url);
	}

	public static void purchase(string item, float val, string currency)
	{
		string url = string.Format ("{0}&event=purchase&item={1}&val={2}&currency={3}", baseUrl(), item, val, currency);
		url = Uri.EscapeUriString(url);
		sendUrlRequest (url);
	}
}
