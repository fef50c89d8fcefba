// Stand-in for the Unity engine and the Android phone (UnityEngine), written from this game's calls:
// GameObjects with their components and a frame loop, the back key, PlayerPrefs kept in a file,
// screenshots of what the stand-in renderer drew last, and a Java bridge that prints each call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal static readonly List<GameObject> scene = new List<GameObject>();

		// Alive while referenced: nothing here is ever destroyed.
		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null);
		}

		public static Object FindObjectOfType(Type type) {
			return scene.SelectMany(go => go.components).FirstOrDefault(type.IsInstanceOfType);
		}

		// There is one scene and it is never unloaded.
		public static void DontDestroyOnLoad(Object target) {
		}
	}

	public class MonoBehaviour : Object {
		internal bool started;
	}

	public class GameObject : Object {
		internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

		public GameObject(string name) {
			scene.Add(this);
		}

		public T AddComponent<T>() where T : MonoBehaviour, new() {
			T component = new T();
			components.Add(component);
			Engine.Send(component, "Awake");
			return component;
		}
	}

	/// <summary>
	/// The host's side of the engine, for the program that plays the engine's part.
	/// </summary>
	public static class Engine {
		internal static bool quitting;

		/// <summary>
		/// The sprites the renderer drew last, one line each: element name, x and y on the stage.
		/// </summary>
		public static string[] lastFrame = new string[0];

		/// <summary>
		/// Runs one frame: Start for components new since the last one, then Update and LateUpdate on
		/// all. After Application.Quit it sends OnApplicationQuit to each and returns false.
		/// </summary>
		public static bool Frame() {
			MonoBehaviour[] all = Object.scene.ToArray().SelectMany(go => go.components.ToArray()).ToArray();
			foreach (MonoBehaviour c in all.Where(c => !c.started)) {
				c.started = true;
				Send(c, "Start");
			}
			foreach (MonoBehaviour c in all)
				Send(c, "Update");
			foreach (MonoBehaviour c in all)
				Send(c, "LateUpdate");
			Input.down.Clear();

			if (!quitting)
				return true;
			foreach (MonoBehaviour c in all)
				Send(c, "OnApplicationQuit");
			return false;
		}

		// Calls a message method if the component has one; an exception is logged and the frame goes on.
		internal static void Send(MonoBehaviour component, string message) {
			MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try {
				if (method != null)
					method.Invoke(component, null);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		/// <summary>
		/// The host presses a key; GetKeyDown is true for it during the next frame only.
		/// </summary>
		public static void Press(KeyCode key) {
			down.Add(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(key);
		}
	}

	public static class Application {
		public static void Quit() {
			Engine.quitting = true;
		}

		public static void CaptureScreenshot(string filename) {
			File.WriteAllLines(filename, Engine.lastFrame);
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt in the working folder, a "key=value" line each, written on each change.
	/// </summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null)
					prefs = !File.Exists(file) ? new Dictionary<string, int>() : File.ReadAllLines(file)
						.Select(line => line.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1]));
				return prefs;
			}
		}

		public static bool HasKey(string key) {
			return Prefs.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Prefs[key] = value;
			Save();
		}

		public static void DeleteAll() {
			Prefs.Clear();
			Save();
		}

		public static void Save() {
			File.WriteAllLines(file, Prefs.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	/// <summary>
	/// A Java object on the phone's side; there is no Java here, so each call is printed.
	/// </summary>
	public class AndroidJavaObject {
		protected readonly string name;

		internal AndroidJavaObject(string name, bool existing) {
			this.name = name;
		}

		public AndroidJavaObject(string className, params object[] args) : this(className, false) {
			Java("new " + className, args);
		}

		public void Call(string methodName, params object[] args) {
			Java(name + "." + methodName, args);
		}

		protected static void Java(string call, object[] args) {
			Console.WriteLine("java: " + call + "(" + string.Join(", ", args) + ")");
		}

		public override string ToString() {
			return name;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className, true) {
		}

		public T GetStatic<T>(string fieldName) {
			Java(name + "." + fieldName, new object[0]);
			return (T)(object)new AndroidJavaObject(name + "." + fieldName, true);
		}
	}
}
