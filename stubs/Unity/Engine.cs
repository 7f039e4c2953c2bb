// Stand-in for the Unity engine (UnityEngine): the objects, components, math, input and frame
// loop that the game's scripts and the example host use. Not the real engine: nothing renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Clones the GameObject tree of original with its components; references inside the tree
		/// point at the clones.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object
		{
			GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			// The clone keeps the original's name, whereas Unity appends "(Clone)".
			GameObject copy = root.Clone (map);
			foreach (Component c in map.Values.OfType<Component> ())
				for (Type t = c.GetType (); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out Object clone))
							f.SetValue (c, clone);
			copy.Wake ();
			return (T)map[original];
		}

		public static void Destroy (Object obj)
		{
			// Destruction is immediate here and takes only a GameObject, whereas Unity defers it
			// to the end of the frame and can also destroy a single component.
			GameObject go = (GameObject)obj;
			foreach (Behaviour b in go.Behaviours ()) {
				if (b.Live) b.Disable ();
				if (b.awoken) b.Call ("OnDestroy");
				b.destroyed = true;
			}
			go.transform.SetParent (null);
			foreach (Transform t in go.transform.Tree ()) {
				t.gameObject.destroyed = true;
				GameObject.all.Remove (t.gameObject);
			}
		}
	}

	public class GameObject : Object
	{
		public static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<RectTransform> ();
			all.Add (this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeSelf; } set { SetActive (value); } }

		public void SetActive (bool value)
		{
			if (value == activeSelf) return;
			if (!value)
				foreach (Behaviour b in Behaviours ())
					if (b.Live) b.Disable ();
			activeSelf = value;
			if (value) Wake ();
		}

		/// <summary>Awake and OnEnable for the behaviours of this tree that are now active.</summary>
		internal void Wake ()
		{
			if (!Engine.loaded) return;
			foreach (Behaviour b in Behaviours ()) {
				if (!b.gameObject.activeInHierarchy) continue;
				if (!b.awoken) {
					b.awoken = true;
					b.Call ("Awake");
				}
				if (b.enabled) b.Call ("OnEnable");
			}
		}

		internal IEnumerable<Behaviour> Behaviours ()
		{
			return transform.Tree ().SelectMany (t => t.gameObject.components.OfType<Behaviour> ()).ToList ();
		}

		internal GameObject Clone (Dictionary<Object, Object> map)
		{
			var copy = (GameObject)MemberwiseClone ();
			map[this] = copy;
			all.Add (copy);
			copy.components = components.Select (c => c.Clone (copy, map)).ToList ();
			copy.transform = (Transform)map[transform];
			copy.transform.children = new List<Transform> ();
			copy.transform.parent = null;
			foreach (Transform child in transform.children)
				child.gameObject.Clone (map).transform.SetParent (copy.transform);
			return copy;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public T GetComponentInChildren<T> ()
		{
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T> ();
			if (found != null) return found;
			foreach (Transform child in transform.children) {
				found = child.gameObject.GetComponentInChildren<T> ();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage (string methodName, object value = null)
		{
			// Every component is called, even on an inactive object, and a missing method is
			// skipped quietly; Unity sends no messages to inactive objects and by default logs an
			// error when nothing receives one.
			foreach (Component c in components.ToList ())
				c.Call (methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }

		internal virtual Component Clone (GameObject owner, Dictionary<Object, Object> map)
		{
			var copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			map[this] = copy;
			return copy;
		}

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		internal object Call (string methodName, object value = null)
		{
			if (!methods.TryGetValue ((GetType (), methodName), out MethodInfo m))
				methods[(GetType (), methodName)] = m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			try {
				return m.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				// As in Unity, a script's exception is logged and the frame goes on.
				Debug.Log (e.InnerException);
				return null;
			}
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started;
		internal List<Routine> routines = new List<Routine> ();

		internal bool Live { get { return awoken && isEnabled && gameObject.activeInHierarchy && !destroyed; } }

		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled) return;
				bool wasLive = Live;
				isEnabled = value;
				if (wasLive) Call ("OnDisable");
				else if (Live) Call ("OnEnable");
			}
		}

		internal void Disable ()
		{
			Call ("OnDisable");
			routines.Clear ();
		}

		internal override Component Clone (GameObject owner, Dictionary<Object, Object> map)
		{
			var copy = (Behaviour)base.Clone (owner, map);
			copy.awoken = copy.started = false;
			copy.routines = new List<Routine> ();
			return copy;
		}
	}

	internal class Routine
	{
		public IEnumerator body;
		public string name;
		public int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine (IEnumerator routine) { Run (new Routine { body = routine, frame = Engine.frame }); }

		public void StartCoroutine (string methodName)
		{
			Run (new Routine { body = (IEnumerator)Call (methodName), name = methodName, frame = Engine.frame });
		}

		public void StopCoroutine (string methodName) { routines.RemoveAll (r => r.name == methodName); }

		void Run (Routine r)
		{
			if (r.body.MoveNext ()) routines.Add (r);
		}

		/// <summary>Resumes each routine whose wait is over, once a frame.</summary>
		internal void StepRoutines ()
		{
			foreach (Routine r in routines.ToList ()) {
				// A disabled behaviour's routines pause here until it is live again, whereas Unity
				// keeps a disabled behaviour's coroutines running.
				if (!Live) return;
				if (r.frame == Engine.frame || !routines.Contains (r)) continue;
				// Only WaitForSeconds and WWW are waited on, and any other value, an IEnumerator
				// included, resumes the next frame; Unity runs a yielded IEnumerator as a nested
				// coroutine and waits for it.
				object wait = r.body.Current;
				if (wait is WaitForSeconds w && Time.time < w.until) continue;
				if (wait is WWW www && !www.isDone) continue;
				r.frame = Engine.frame;
				if (!r.body.MoveNext ()) routines.Remove (r);
			}
		}
	}

	/// <summary>The frame loop that the engine runs; the host calls Frame once a frame.</summary>
	public static class Engine
	{
		internal static bool loaded;
		internal static int frame;

		public static void Frame ()
		{
			if (!loaded) {
				loaded = true;
				foreach (GameObject go in GameObject.all.Where (g => g.transform.parent == null).ToList ())
					go.Wake ();
			}
			// Blocks for up to 10 s on every pending request before scripts run, so a request
			// started in one frame is done by the next; in Unity it completes whenever the network
			// answers.
			WWW.WaitAll ();
			frame++;
			Time.time = frame * Time.deltaTime;
			List<Behaviour> live = GameObject.all.SelectMany (g => g.components.OfType<Behaviour> ()).Where (b => b.Live).ToList ();
			foreach (Behaviour b in live)
				if (b.Live && !b.started) {
					b.started = true;
					b.Call ("Start");
				}
			// FixedUpdate runs exactly once a frame and LateUpdate never runs; Unity runs
			// FixedUpdate on its own timestep and LateUpdate after Update.
			foreach (string phase in new[] { "FixedUpdate", "Update" })
				foreach (Behaviour b in live)
					if (b.Live) b.Call (phase);
			foreach (MonoBehaviour b in live.OfType<MonoBehaviour> ())
				b.StepRoutines ();
			Input.Clear ();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent { get { return parentTransform; } set { SetParent (value); } }
		/// <summary>
		/// Rotation and position are world values that ignore the parent, so local and world
		/// rotation are one value; Unity composes both with the parent.
		/// </summary>
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public void SetParent (Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add (this);
		}

		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

		internal IEnumerable<Transform> Tree () { return new[] { this }.Concat (children.ToList ().SelectMany (c => c.Tree ())); }

		public void LookAt (Vector3 target) { LookAt (target, Vector3.up); }
		public void LookAt (Vector3 target, Vector3 up) { rotation = Quaternion.LookRotation (target - position, up); }
		public void Rotate (Vector3 eulers) { rotation = rotation * Quaternion.Euler (eulers); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector3 anchoredPosition3D { get { return position; } set { position = value; } }
		public Vector2 anchoredPosition { get { return new Vector2 (position.x, position.y); } set { position = new Vector3 (value.x, value.y, position.z); } }
		public Rect rect { get { return new Rect (0, 0, sizeDelta.x, sizeDelta.y); } }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static implicit operator N.Vector3 (Vector3 v) { return new N.Vector3 (v.x, v.y, v.z); }
		public static implicit operator Vector3 (N.Vector3 v) { return new Vector3 (v.X, v.Y, v.Z); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return (N.Vector3)a + (N.Vector3)b; }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return (N.Vector3)a - (N.Vector3)b; }
		public static Vector3 operator * (Vector3 a, float d) { return (N.Vector3)a * d; }
		public static Vector3 operator * (float d, Vector3 a) { return (N.Vector3)a * d; }
		/// <summary>
		/// Equality is exact here, whereas Unity's == also treats nearly equal vectors as equal.
		/// </summary>
		public static bool operator == (Vector3 a, Vector3 b) { return (N.Vector3)a == (N.Vector3)b; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode () { return ((N.Vector3)this).GetHashCode (); }
		public void Normalize () { this = N.Vector3.Normalize (this); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return N.Vector3.Lerp (a, b, Math.Clamp (t, 0, 1)); }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		N.Quaternion q;
		Quaternion (N.Quaternion q) { this.q = q; }
		const float Rad = MathF.PI / 180;

		public static Quaternion identity { get { return new Quaternion (N.Quaternion.Identity); } }
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion (N.Quaternion.CreateFromYawPitchRoll (y * Rad, x * Rad, z * Rad)); }
		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }
		public static Quaternion LookRotation (Vector3 forward) { return LookRotation (forward, Vector3.up); }

		public static Quaternion LookRotation (Vector3 forward, Vector3 up)
		{
			if (((N.Vector3)forward).LengthSquared () < 1e-10f) return identity;
			N.Vector3 f = N.Vector3.Normalize (forward);
			N.Vector3 r = N.Vector3.Normalize (N.Vector3.Cross (up, f));
			N.Vector3 u = N.Vector3.Cross (f, r);
			var m = new N.Matrix4x4 (r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
			return new Quaternion (N.Quaternion.CreateFromRotationMatrix (m));
		}

		public static Vector3 operator * (Quaternion r, Vector3 v) { return N.Vector3.Transform (v, r.q); }
		public static Quaternion operator * (Quaternion a, Quaternion b) { return new Quaternion (a.q * b.q); }

		/// <summary>Pitch (down positive), yaw and roll in degrees, each from 0 to 360.</summary>
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * new Vector3 (1, 0, 0);
				return new Vector3 (Deg (MathF.Asin (Math.Clamp (-f.y, -1, 1))), Deg (MathF.Atan2 (f.x, f.z)), Deg (MathF.Atan2 (r.y, u.y)));
			}
		}

		static float Deg (float rad)
		{
			float d = MathF.Round (rad / Rad, 3);
			return d < 0 ? d + 360 : d + 0f;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
	}

	public static class Mathf
	{
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp (t, 0, 1); }
	}

	public static class Time
	{
		public static float time;
		/// <summary>
		/// Time advances a fixed 1/60 s each frame, not by real time as in Unity.
		/// </summary>
		public static float deltaTime { get { return 1f / 60; } }
	}

	public enum KeyCode { None, Escape }

	/// <summary>Input of one frame, set by the host before it runs the frame.</summary>
	public static class Input
	{
		public static KeyCode keyDown;
		public static bool mouseDown, mouseUp;
		public static Vector3 mousePosition;
		public static bool GetKeyDown (KeyCode key) { return keyDown == key; }
		/// <summary>
		/// The button number is ignored, whereas Unity tells mouse buttons apart.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return mouseDown; }
		public static bool GetMouseButtonUp (int button) { return mouseUp; }
		internal static void Clear () { keyDown = KeyCode.None; mouseDown = mouseUp = false; }
	}

	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void Quit ()
		{
			Console.WriteLine ("Application.Quit");
			Environment.Exit (0);
		}
	}

	/// <summary>Saved settings, kept in PlayerPrefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> Load ()
		{
			if (!File.Exists (file)) return new Dictionary<string, int> ();
			return File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1]));
		}

		public static bool HasKey (string key) { return Load ().ContainsKey (key); }
		public static int GetInt (string key) { return Load ().GetValueOrDefault (key); }

		public static void SetInt (string key, int value)
		{
			var prefs = Load ();
			prefs[key] = value;
			File.WriteAllLines (file, prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll () { File.Delete (file); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets () { }
	}

	public class Camera : Behaviour
	{
		public static Camera main;
		/// <summary>
		/// The first Camera made becomes main, whereas Unity uses an enabled camera tagged
		/// MainCamera.
		/// </summary>
		public Camera () { main ??= this; }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();

		internal override Component Clone (GameObject owner, Dictionary<Object, Object> map)
		{
			var copy = (Renderer)base.Clone (owner, map);
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	public enum TextureFormat { DXT1 }

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
	}

	public class WaitForSeconds
	{
		internal float until;
		public WaitForSeconds (float seconds) { until = Time.time + seconds; }
	}

	/// <summary>A real GET through HttpClient; it fails while the internet is not reachable.</summary>
	public class WWW : IDisposable
	{
		static HttpClient client = new HttpClient ();
		static List<Task> pending = new List<Task> ();
		readonly string url;
		Task<HttpResponseMessage> request;
		byte[] body;
		public string error { get; private set; }

		public WWW (string url)
		{
			this.url = url;
			// The request fails at once while internetReachability is NotReachable; Unity's WWW
			// does not check that setting.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				error = "Cannot resolve destination host";
				return;
			}
			request = client.GetAsync (url);
			lock (pending) pending.Add (request);
		}

		public bool isDone { get { return request == null || Read (); } }
		public string text { get { Read (); return body == null ? null : System.Text.Encoding.UTF8.GetString (body); } }
		/// <summary>
		/// Gives a blank 8 by 8 texture named after the URL path, whereas Unity decodes the
		/// downloaded image.
		/// </summary>
		public Texture2D textureNonReadable { get { Read (); return new Texture2D (8, 8, TextureFormat.DXT1, false) { name = url.Substring (url.IndexOf ('/', 7) + 1) }; } }

		bool Read ()
		{
			if (!request.IsCompleted) return false;
			if (body == null && error == null) {
				if (request.IsFaulted) error = request.Exception.InnerException.Message;
				else if (!request.Result.IsSuccessStatusCode) error = ((int)request.Result.StatusCode) + " " + request.Result.ReasonPhrase;
				else body = request.Result.Content.ReadAsByteArrayAsync ().Result;
			}
			return true;
		}

		internal static void WaitAll ()
		{
			Task[] tasks;
			lock (pending) {
				tasks = pending.ToArray ();
				pending.Clear ();
			}
			try { Task.WaitAll (tasks, 10000); } catch (AggregateException) { }
		}

		public void Dispose () { }
	}

	public class AndroidJavaObject
	{
		/// <summary>
		/// Returns this object whatever the method, whereas Unity's calls the named Java method.
		/// </summary>
		public T Call<T> (string methodName, params object[] args) { return (T)(object)this; }
	}

	/// <summary>The phone's Java bridge: enough for a device id.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) { }
		public T GetStatic<T> (string fieldName) { return (T)(object)this; }
		public T CallStatic<T> (string methodName, params object[] args) { return (T)(object)SystemInfo.deviceUniqueIdentifier; }
	}
}
