// Stand-in for the Unity engine API (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement):
// only the members that the game's scripts and the player call. Prefabs and scenes are engine data
// and are not written: a prefab is a blank object, Transform.FindChild makes a missing child and
// GetComponent a missing component on demand. Sounds, animations, particles, OpenURL and
// Debug.Log print one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static Object Instantiate(Object original) {
			// Prefabs are blank, so the copy of one is a new blank object in the scene.
			if (original is GameObject) return new GameObject(original.name + "(Clone)");
			return (Object)original.MemberwiseClone();
		}

		public static void Destroy(Object obj) {
			GameObject gameObject = obj as GameObject;
			if (gameObject == null) return;
			GameObject.roots.Remove(gameObject);
			if (gameObject.transform.parent != null) gameObject.transform.parent.children.Remove(gameObject.transform);
		}
	}

	public class GameObject : Object {
		// The live scene: its root objects, each with its children below its transform.
		internal static List<GameObject> roots = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name) : this(name, true) {}

		internal GameObject(string name, bool root) {
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			if (root) roots.Add(this);
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(type.IsInstanceOfType) ?? AddComponent(type);
		}

		public Component GetComponent(string type) {
			return GetComponent(typeof(GameObject).Assembly.GetType("UnityEngine." + type));
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		/// <summary>
		/// A path from a root, as "System/SoundCode"; null when the scene has no such object.
		/// </summary>
		public static GameObject Find(string path) {
			string[] names = path.Split('/');
			Transform found = roots.Where(root => root.name == names[0]).Select(root => root.transform).FirstOrDefault();
			for (int i = 1; found != null && i < names.Length; i++) found = found.children.FirstOrDefault(child => child.gameObject.name == names[i]);
			return found == null ? null : found.gameObject;
		}

		public void SendMessage(string methodName) {
			foreach (Component component in components.ToArray()) component.Call(methodName);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Component GetComponent(Type type) {
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		// Calls the named method without arguments, where this component has one.
		internal void Call(string methodName) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null) method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class Transform : Component {
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform FindChild(string path) {
			Transform found = this;
			foreach (string name in path.Split('/')) {
				Transform child = found.children.FirstOrDefault(c => c.gameObject.name == name);
				if (child == null) {
					child = new GameObject(name, false).transform;
					child.SetParent(found, false);
				}
				found = child;
			}
			return found;
		}

		public void SetParent(Transform parent, bool worldPositionStays) {
			GameObject.roots.Remove(gameObject);
			if (this.parent != null) this.parent.children.Remove(this);
			this.parent = parent;
			parent.children.Add(this);
		}
	}

	public class Behaviour : Component {}

	public class MonoBehaviour : Behaviour {
		// What the player runs after each frame's Updates: Invokes that are due, then coroutines.
		internal static List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine { routine = routine };
			if (coroutine.Step()) coroutines.Add(coroutine);
			return coroutine;
		}

		public void Invoke(string methodName, float time) {
			invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => Call(methodName)));
		}

		internal static void RunLater() {
			foreach (KeyValuePair<float, Action> invoke in invokes.Where(i => i.Key <= Time.time).ToList()) {
				invokes.Remove(invoke);
				invoke.Value();
			}
			foreach (Coroutine coroutine in coroutines.ToList()) {
				if (!coroutine.Step()) coroutines.Remove(coroutine);
			}
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal bool done;
		Coroutine waiting;

		// Runs one step unless a nested coroutine is still running; false once it has ended.
		internal bool Step() {
			if (waiting != null && !waiting.done) return true;
			done = !routine.MoveNext();
			waiting = done ? null : routine.Current as Coroutine;
			return !done;
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Mathf {
		public static bool Approximately(float a, float b) {
			return Math.Abs(a - b) < 1e-6f;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine("Debug.Log " + message.ToString().Replace("\n", " "));
		}
	}

	public static class Application {
		public static void OpenURL(string url) {
			Console.WriteLine("Application.OpenURL " + url);
		}
	}

	public static class Resources {
		public static Object Load(string path, Type type) {
			return new GameObject(Path.GetFileName(path), false);
		}

		public static void UnloadAsset(Object assetToUnload) {}
	}

	/// <summary>
	/// The server is a folder: the file <WWW_ROOT>/<host>/<path>. No root or no file sets error, as
	/// an unreachable server would.
	/// </summary>
	public class WWW : IDisposable {
		public string text;
		public string error;
		public bool isDone = true;
		public float progress = 1;

		public WWW(string url) {
			Uri uri = new Uri(url);
			string root = Environment.GetEnvironmentVariable("WWW_ROOT");
			string file = root == null ? null : Path.Combine(root, uri.Host, uri.AbsolutePath.TrimStart('/'));
			if (file != null && File.Exists(file)) text = File.ReadAllText(file);
			else error = "Cannot connect to " + uri.Host;
		}

		public static string EscapeURL(string s) {
			return Uri.EscapeDataString(s);
		}

		public void Dispose() {}
	}

	/// <summary>
	/// Kept in the file that PLAYER_PREFS names (PlayerPrefs.txt by default), one key=value a
	/// line, so a restart keeps them.
	/// </summary>
	public static class PlayerPrefs {
		static string file = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.txt";
		static Dictionary<string, string> values = File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue) {
			return values.ContainsKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue) {
			return values.ContainsKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value) {
			values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static void Save() {
			File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
		}

		public static void DeleteAll() {
			values.Clear();
			File.Delete(file);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Vector2 {
		public float x, y;
		public static Vector2 zero = new Vector2();

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}
	}

	public class AudioClip : Object {}

	public class Sprite : Object {}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
			Console.WriteLine("AudioSource.Play " + gameObject.name + " " + (clip == null ? "null" : clip.name) + " volume " + volume);
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class Animation : Behaviour {
		internal string played;

		public bool Play(string animation) {
			played = animation;
			Console.WriteLine("Animation.Play " + animation);
			return true;
		}

		public bool IsPlaying(string name) {
			return played == name;
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
			Console.WriteLine("ParticleSystem.Play " + gameObject.name);
		}
	}

	public class TextMesh : Component {
		public string text;
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}

namespace UnityEngine.SceneManagement {
	// SCENE_STATE.cs names this namespace; nothing in it is called.
	public static class SceneManager {}
}
