// The example host: does the engine's part. It builds the scene, then reads one command a line
// and runs a frame after each; the commands are in the README.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Drives the game scripts from standard input: each line is split into words, dispatched on "first
// word, space, word count", applied to the scene or the stub's Input and Application state, and
// then followed by one Engine.Frame. The invariant culture makes float.Parse and the printed
// numbers use a dot on any machine locale.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var scene = new Scene ();
Engine.Frame ();
for (string line; (line = Console.ReadLine ()) != null;) {
	if (Console.IsInputRedirected) Console.WriteLine ("> " + line);
	string[] a = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	float Number (int i) { return float.Parse (a[i]); }
	Transform camera = Camera.main.transform;
	// An empty line gives null + " " + 0, which is " 0", and just runs a frame; "look 10 20" gives
	// "look 3".
	switch (a.FirstOrDefault () + " " + a.Length) {
	case " 0":
		break;
	case "wait 2":
		// Counting from 1 leaves the last frame to the call after the switch: "wait 2" runs 119
		// frames here plus 1, so 120 frames, which is 2 s of Time.time.
		for (int i = 1; i < Number (1) * 60; i++) Engine.Frame ();
		break;
	case "look 3":
		// Head tracking moves the camera only while the head is on.
		if (camera.gameObject.activeInHierarchy) camera.rotation = Quaternion.Euler (Number (1), Number (2), 0);
		break;
	case "gaze 1": case "gaze 2": case "gaze 3":
		GameObject target = a.Length > 1 ? scene.Find (a[1], a.Length > 2 ? int.Parse (a[2]) : 1) : null;
		// A name that is not found still clears the gaze, because Gaze then gets null.
		if (a.Length > 1 && target == null) Console.WriteLine ("no active " + a[1]);
		scene.Gaze (target);
		break;
	case "click 1":
		scene.Click ();
		break;
	case "down 3": case "up 3":
		Input.mousePosition = new Vector3 (Number (1), Number (2), 0);
		Input.mouseDown = a[0] == "down";
		Input.mouseUp = a[0] == "up";
		break;
	case "key 2" when a[1] == "escape":
		Input.keyDown = KeyCode.Escape;
		break;
	case "net 2":
		Application.internetReachability = a[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		break;
	case "show 1":
		Console.WriteLine (string.Format ("time {0:F2} vr {1} head {2} angles {3} net {4}", Time.time, Cardboard.SDK.VRModeEnabled ? "on" : "off",
			camera.gameObject.activeInHierarchy ? "on" : "off", camera.eulerAngles, Application.internetReachability != NetworkReachability.NotReachable ? "on" : "off"));
		foreach (GameObject root in GameObject.all.Where (g => g.transform.parent == null).ToList ())
			scene.Show (root.transform, "  ");
		break;
	default:
		Console.WriteLine ("commands: wait S, look P Y, gaze [NAME [N]], click, down X Y, up X Y, key escape, net off|on, show");
		continue;
	}
	Engine.Frame ();
}
