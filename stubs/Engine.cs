// Stand-in for the Unity engine: the frame loop that calls the scripts, and the engine's statics
// (time, input, scenes, resources, screen, cursor, quality, log). Runs one frame per host call with
// one FixedUpdate; leaves out the editor, Invoke, coroutines other than `yield return null` and
// WaitForEndOfFrame, and every input device: the host says what is held.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the stand-in: the live objects, how they come alive, and the frame.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static List<Component> deferred;
		internal static bool prefabMode;
		static readonly List<IEnumerator> nextFrame = new List<IEnumerator>(), endOfFrame = new List<IEnumerator>();
		const BindingFlags anyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Builds objects that are not live, as a prefab asset: nothing calls them and Find does not see
		/// them until they are instantiated.
		/// </summary>
		public static T MakePrefab<T>(Func<T> build)
		{
			prefabMode = true;
			try { return build(); } finally { prefabMode = false; }
		}

		/// <summary>
		/// Runs one frame of the given length: Start for new scripts, FixedUpdate, Update, coroutines,
		/// LateUpdate, OnGUI, end-of-frame coroutines, destroys, and then a pending scene load.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			AudioSource.played.Clear();
			foreach (Component c in behaviours())
			{
				if (c.started || !alive(c)) continue;
				c.started = true;
				MethodInfo start = method(c, "Start");
				if (start != null && invoke(c, start, null) is IEnumerator routine) resume(routine);
			}
			phase("FixedUpdate");
			phase("Update");
			run(nextFrame);
			phase("LateUpdate");
			GUI.drawn.Clear();
			phase("OnGUI");
			run(endOfFrame);
			foreach (Object o in doomed.ToList()) Kill(o);
			doomed.Clear();
			Input.EndFrame();
			SceneManager.LoadPending();
		}

		internal static List<GameObject> Live() { return objects.Where(g => g.activeInHierarchy).ToList(); }

		static List<Component> behaviours() { return Live().SelectMany(g => g.components).Where(alive).ToList(); }

		static bool alive(Component c) { return c is Behaviour b && b.enabled && c.awoken && !c.destroyed && c.gameObject.activeInHierarchy; }

		static void phase(string message)
		{
			foreach (Component c in behaviours()) if (c.started && alive(c)) Call(c, message);
		}

		static void run(List<IEnumerator> routines)
		{
			List<IEnumerator> due = routines.ToList();
			routines.Clear();
			due.ForEach(resume);
		}

		static void resume(IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext()) (routine.Current is WaitForEndOfFrame ? endOfFrame : nextFrame).Add(routine);
			}
			catch (Exception e) { Debug.LogError(e); }
		}

		static MethodInfo method(Component c, string name) { return c is MonoBehaviour ? c.GetType().GetMethod(name, anyInstance) : null; }

		// A script's exception is logged and the frame goes on, as in Unity.
		static object invoke(Component c, MethodInfo m, object arg)
		{
			try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static bool Call(Component c, string name, object arg = null)
		{
			MethodInfo m = method(c, name);
			if (m != null) invoke(c, m, arg);
			return m != null;
		}

		internal static void Message(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in targets.ToList()) foreach (Component c in g.components.ToList()) received |= Call(c, name, arg);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Added(Component c)
		{
			if (deferred != null) deferred.Add(c);
			else Wake(c);
		}

		internal static void Wake(Component c)
		{
			if (c.gameObject.prefab || !c.gameObject.activeInHierarchy) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			Call(c, "OnEnable");
		}

		/// <summary>
		/// Makes a set of objects, then brings them all to life once all exist with their fields set.
		/// </summary>
		internal static void Build(Action build)
		{
			List<Component> outer = deferred;
			deferred = new List<Component>();
			build();
			List<Component> made = deferred;
			deferred = outer;
			made.ForEach(Wake);
		}

		internal static T Clone<T>(T original) where T : Object
		{
			GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			Build(() =>
			{
				copy(root, null, copies);
				foreach (Component c in copies.Values.OfType<Component>()) repoint(c, copies);
			});
			copies[root].name = root.name + "(Clone)";
			return (T)copies[original];
		}

		static void copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject g = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			copies[original] = g;
			copies[original.transform] = g.transform;
			g.transform.link(parent);
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localRotation = original.transform.localRotation;
			g.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)c.copy();
				clone.awoken = clone.started = false;
				g.attach(clone);
				copies[c] = clone;
				Added(clone);
			}
			foreach (Transform child in original.transform.children) copy(child.gameObject, g.transform, copies);
		}

		// Points the copy's references to parts of the original at their copies; arrays are copied too.
		static void repoint(Component c, Dictionary<Object, Object> copies)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(anyInstance | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					if (value is Object o && copies.ContainsKey(o)) f.SetValue(c, copies[o]);
					if (!(value is Array array)) continue;
					Array items = (Array)array.Clone();
					for (int i = 0; i < items.Length; i++)
						if (items.GetValue(i) is Object item && copies.ContainsKey(item)) items.SetValue(copies[item], i);
					f.SetValue(c, items);
				}
		}

		internal static void Kill(Object o)
		{
			o.destroyed = true;
			if (o is Component component) component.gameObject.components.Remove(component);
			if (!(o is GameObject gameObject)) return;
			foreach (GameObject g in gameObject.subtree().ToList())
			{
				g.destroyed = true;
				objects.Remove(g);
				g.components.ForEach(c => c.destroyed = true);
			}
			gameObject.transform.link(null);
		}
	}

	public sealed class WaitForEndOfFrame { }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public enum KeyCode { Escape, Alpha1, Alpha2, Alpha3, E, Q, R }

	public static class Input
	{
		/// <summary>
		/// What the host holds in this frame: keys by their KeyCode name, buttons by name, and mouse
		/// buttons as "Mouse0", "Mouse1"...
		/// </summary>
		public static readonly HashSet<string> held = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		static HashSet<string> previous = new HashSet<string>();

		static bool down(string name) { return held.Contains(name) && !previous.Contains(name); }

		internal static void EndFrame() { previous = new HashSet<string>(held); }

		public static float GetAxis(string axisName) { float value; axes.TryGetValue(axisName, out value); return value; }

		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }

		public static bool GetButtonDown(string buttonName) { return down(buttonName); }

		public static bool GetKeyDown(KeyCode key) { return down(key.ToString()); }

		public static bool GetMouseButtonDown(int button) { return down("Mouse" + button); }
	}

	public static class Application
	{
		public static bool isEditor;
		public static string dataPath = AppContext.BaseDirectory;

		public static string loadedLevelName { get { return SceneManager.loaded; } }

		public static void LoadLevel(string name) { SceneManager.pending = name; }

		public static void LoadLevelAsync(string levelName) { LoadLevel(levelName); }

		// There is no browser: the URL is printed.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { assets[path] = asset; }

		/// <summary>
		/// A texture comes from the image file Resources/&lt;path&gt;.* beside the built assemblies; any
		/// other asset from what the host registered under the path.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			if (!typeof(Texture).IsAssignableFrom(typeof(T))) return assets.TryGetValue(path, out Object asset) ? asset as T : null;
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			bool found = Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0;
			return found ? (T)(Object)new Texture2D { name = Path.GetFileName(path) } : null;
		}
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class QualitySettings
	{
		public static readonly string[] names = { "Low", "Medium", "High", "Ultra" };

		public static int GetQualityLevel() { return 2; }
	}

	public static class Debug
	{
		/// <summary>
		/// What the game logged, in order, for the host to print and clear.
		/// </summary>
		public static readonly List<string> messages = new List<string>();

		public static void Log(object message) { messages.Add(message.ToString()); }

		public static void LogError(object message) { messages.Add("error: " + message); }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Scenes are code that builds their objects, registered by the host under the scene's name.
	/// </summary>
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pending, loaded;

		public static void Register(string sceneName, Action build) { scenes[sceneName] = build; }

		// Every object not kept by DontDestroyOnLoad goes, then the scene is built and comes alive.
		internal static void LoadPending()
		{
			if (pending == null) return;
			loaded = pending;
			pending = null;
			foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Engine.Kill(g);
			Engine.Build(scenes[loaded]);
		}
	}
}
