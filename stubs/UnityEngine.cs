// Stand-in for the Unity engine: only the members that the scripts call, and the host's part (Engine) that loads and plays a scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		public static implicit operator bool (Object o) {
			return o != null && !o.destroyed;
		}

		/// <summary>
		/// The object is cast to GameObject, so passing a Component throws here, whereas Unity
		/// removes just that component; the delay is rounded to whole frames of the fixed
		/// deltaTime.
		/// </summary>
		public static void Destroy (Object obj, float seconds = 0) {
			Engine.doomed.Add (Tuple.Create ((GameObject)obj, Engine.frame + (int)Math.Round (seconds / Time.deltaTime)));
		}

		/// <summary>
		/// Rotation is ignored, and only the components after the Transform are copied, with no
		/// children and always active, whereas Unity clones the whole hierarchy as it is.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject prefab = (GameObject)original;
			GameObject copy = new GameObject (prefab.name);
			copy.tag = prefab.tag;
			foreach (Component c in prefab.components.Skip (1)) {
				Component k = c.Copy ();
				k.gameObject = copy;
				copy.components.Add (k);
			}
			copy.transform.position = position;
			copy.transform.localScale = prefab.transform.localScale;
			return copy;
		}
	}

	public class GameObject : Object {
		public string name;
		public string tag;
		public bool active = true;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			Engine.all.Add (this);
			transform = AddComponent<Transform> ();
		}

		internal bool live {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.live); }
		}

		public virtual Renderer renderer {
			get { return GetComponent (typeof(Renderer)) as Renderer; }
		}

		public static GameObject Find (string name) {
			return Engine.Live ().FirstOrDefault (o => o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.Live ().Where (o => o.tag == tag).ToArray ();
		}

		public virtual T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public virtual Component GetComponent (Type type) {
			return components.FirstOrDefault (type.IsInstanceOfType);
		}

		internal int Send (string name, object value) {
			int received = 0;
			foreach (Component c in components.ToArray ()) {
				var method = c.GetType ().GetMethod (name);
				if (method != null) {
					method.Invoke (c, method.GetParameters ().Length == 0 ? null : new[] { value });
					received++;
				}
			}
			return received;
		}

		public virtual void SendMessage (string name, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (Send (name, value) == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.Log ("error: SendMessage " + name + " has no receiver!");
		}

		public virtual void SendMessage (string name, SendMessageOptions options) {
			SendMessage (name, null, options);
		}

		internal int Broadcast (string name) {
			return Send (name, null) + Engine.all.Where (o => o.transform.parent == transform).Sum (o => o.Broadcast (name));
		}

		public virtual void BroadcastMessage (string name) {
			if (Broadcast (name) == 0)
				Debug.Log ("error: BroadcastMessage " + name + " has no receiver!");
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public virtual Transform transform {
			get { return gameObject.transform; }
		}

		public virtual AudioSource audio {
			get { return gameObject.GetComponent (typeof(AudioSource)) as AudioSource; }
		}

		public virtual bool active {
			get { return gameObject.active; }
			set { gameObject.active = value; }
		}

		internal virtual Component Copy () {
			return (Component)MemberwiseClone ();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Transform parent;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material ();

		internal override Component Copy () {
			Renderer copy = (Renderer)base.Copy ();
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class Material {
		public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
	}

	public class TextMesh : Component {
		public string text;
	}

	public class Collider2D : Component {
	}

	public class AudioSource : Component {
		public bool isPlaying;

		public virtual void Play () {
			isPlaying = true;
			Console.WriteLine ("sound: " + gameObject.name + " plays");
		}

		public virtual void Stop () {
			isPlaying = false;
			Console.WriteLine ("sound: " + gameObject.name + " stops");
		}
	}

	public class Camera : Component {
		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag ("MainCamera")[0].GetComponent (typeof(Camera)) as Camera; }
		}

		/// <summary>
		/// Gives the point back unchanged, whereas Unity maps screen pixels into world space
		/// through the camera.
		/// </summary>
		public virtual Vector3 ScreenToWorldPoint (Vector3 point) {
			return point;
		}
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint (Vector2 point) {
			// Every collider counts as a circle of diameter localScale.x, whereas Unity tests the
			// collider's own shape.
			return Engine.Live ().Select (o => o.GetComponent (typeof(Collider2D)) as Collider2D)
				.Where (c => c != null && Math.Pow (c.transform.position.x - point.x, 2) + Math.Pow (c.transform.position.y - point.y, 2) <= Math.Pow (c.transform.localScale.x / 2, 2))
				.OrderBy (c => c.transform.position.z).FirstOrDefault ();
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion {
		/// <summary>
		/// The angles are ignored and a default struct comes back, whereas Unity builds the
		/// rotation they describe.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion ();
		}
	}

	public struct Color {
		public float r, g, b, a;
	}

	public static class Mathf {
		public static float Sin (float f) {
			return (float)Math.Sin (f);
		}

		public static float Cos (float f) {
			return (float)Math.Cos (f);
		}

		public static int FloorToInt (float f) {
			return (int)Math.Floor (f);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static float value {
			get { return (float)random.NextDouble (); }
		}
	}

	public enum KeyCode { None, Escape }

	public enum ScreenOrientation { Portrait }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Input {
		internal static bool mouseDown;
		internal static KeyCode key;
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown (int button) {
			return mouseDown && button == 0;
		}

		public static bool GetKey (KeyCode k) {
			return key == k;
		}
	}

	public static class Time {
		public static float deltaTime {
			// Fixed at one sixtieth of a second, whereas Unity reports how long the last frame
			// really took.
			get { return 1 / 60f; }
		}
	}

	public static class Screen {
		public static ScreenOrientation orientation;
	}

	public static class Application {
		public static int targetFrameRate;

		/// <summary>
		/// Only sets the flag that ends Game.Main's loop and prints quit, whereas a Unity player
		/// closes.
		/// </summary>
		public static void Quit () {
			Engine.quit = true;
			Console.WriteLine ("quit");
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine ("log: " + message);
		}
	}

	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		internal static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get { return prefs = prefs ?? (File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ()); }
		}

		public static int GetInt (string key) {
			int value;
			return Prefs.TryGetValue (key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			Prefs[key] = value;
		}

		public static void Save () {
			File.WriteAllLines (path, Prefs.Select (p => p.Key + "=" + p.Value));
		}
	}

	// The host's part, not Unity's API: it holds the scene, runs its frames and feeds a touch or a key into one.
	public static class Engine {
		public static bool quit;
		internal static int frame;
		internal static List<GameObject> all = new List<GameObject> ();
		internal static List<Tuple<GameObject, int>> doomed = new List<Tuple<GameObject, int>> ();

		public static IEnumerable<GameObject> Live () {
			return all.Where (o => o.live);
		}

		public static void Clear () {
			all.Clear ();
			doomed.Clear ();
			PlayerPrefs.prefs = null;
			quit = false;
		}

		public static void Frame () {
			foreach (bool update in new[] { false, true }) {
				foreach (GameObject o in all.ToArray ()) {
					foreach (Component c in o.components.ToArray ()) {
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.started == update && o.live) {
							b.started = true;
							var method = b.GetType ().GetMethod (update ? "Update" : "Start");
							if (method != null)
								method.Invoke (b, null);
						}
					}
				}
			}
			foreach (var d in doomed.Where (d => d.Item2 <= frame).ToArray ()) {
				d.Item1.destroyed = true;
				all.Remove (d.Item1);
				doomed.Remove (d);
			}
			frame++;
		}

		public static void Tap (float x, float y) {
			Input.mouseDown = true;
			Input.mousePosition = new Vector3 (x, y, 0);
			Frame ();
			Input.mouseDown = false;
		}

		public static void Press (KeyCode key) {
			Input.key = key;
			Frame ();
			Input.key = KeyCode.None;
		}
	}
}
