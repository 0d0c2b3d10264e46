// Stand-in for the Unity 4 engine: the frame loop that the host program drives, with time, input,
// scene loading, resources and player preferences. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// The engine's part that the host calls: the scene's objects, its assets, the frame loop.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly List<string> Sounds = new List<string>();
		internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		/// <summary>Builds the named scene; called when a level that Application.LoadLevel asked for loads.</summary>
		public static Action<string> SceneLoader;
		public static string SceneName;
		/// <summary>While set, new GameObjects are assets: not in the scene and sent no messages.</summary>
		public static bool MakingAssets;
		internal static string LevelToLoad;

		static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> _routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static readonly Dictionary<GameObject, float> _destroys = new Dictionary<GameObject, float>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static GameObject _pressed;

		/// <summary>
		/// A new run: no scene, no assets, the player preferences kept in prefsFile, or empty ones when it
		/// is null.
		/// </summary>
		public static void Reset(string prefsFile)
		{
			Unload();
			Assets.Clear();
			Sounds.Clear();
			PlayerPrefs.KeepIn(prefsFile);
			Input.Reset();
			Time.timeScale = 1;
			LevelToLoad = SceneName = null;
		}

		static void Unload()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				Kill(go);
			}
			_routines.Clear();
			_destroys.Clear();
			_pressed = null;
			Time.timeSinceLevelLoad = 0;
		}

		public static void Register(string path, Object asset) { Assets[path] = asset; }

		internal static void Add(GameObject go)
		{
			if (!MakingAssets)
			{
				go._inScene = true;
				Objects.Add(go);
			}
		}

		internal static void Destroy(GameObject go, float t)
		{
			float left;
			if (go._inScene)
			{
				_destroys[go] = _destroys.TryGetValue(go, out left) ? Math.Min(left, t) : t;
			}
		}

		static void Kill(GameObject go)
		{
			foreach (Transform child in go.transform)
			{
				Kill(child.gameObject);
			}
			go.transform.parent = null;
			go._destroyed = true;
			go._components.ForEach(c => c._destroyed = true);
			Objects.Remove(go);
		}

		/// <summary>
		/// One frame in Unity's order: Start, mouse messages, Update, coroutines, delayed destroys, then
		/// a level that was asked for.
		/// </summary>
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Input.NextFrame();
			foreach (Behaviour b in Behaviours().Where(b => !b._started && b.enabled))
			{
				b._started = true;
				Send(b, "Start");
			}
			MouseMessages();
			foreach (Behaviour b in Behaviours().Where(b => b._started && b.enabled))
			{
				Send(b, "Update");
			}
			foreach (var r in _routines.ToArray())
			{
				if (r.Key == null || !Step(r.Value))
				{
					_routines.Remove(r);
				}
			}
			foreach (GameObject go in _destroys.Keys.ToArray())
			{
				if ((_destroys[go] -= Time.deltaTime) <= 0)
				{
					_destroys.Remove(go);
					Kill(go);
				}
			}
			if (LevelToLoad != null)
			{
				SceneName = LevelToLoad;
				LevelToLoad = null;
				Unload();
				SceneLoader(SceneName);
			}
		}

		static Behaviour[] Behaviours()
		{
			return Objects.SelectMany(o => o._components).OfType<MonoBehaviour>().ToArray();
		}

		static void MouseMessages()
		{
			if (Input.GetMouseButtonDown(0))
			{
				_pressed = Pick();
				Send(_pressed, "OnMouseDown");
			}
			if (Input.GetMouseButtonUp(0) && _pressed != null)
			{
				GameObject pressed = _pressed;
				_pressed = null;
				Send(pressed, "OnMouseUp");
				if (Pick() == pressed)
				{
					Send(pressed, "OnMouseUpAsButton");
				}
			}
		}

		static GameObject Pick()
		{
			RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			return hits.Length > 0 ? hits[0].collider.gameObject : null;
		}

		static void Send(GameObject go, string message)
		{
			if (go != null)
			{
				go._components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message));
			}
		}

		internal static void Awake(Component c)
		{
			(c as ParticleSystem)?.Play();
			Send(c, "Awake");
		}

		/// <summary>
		/// Calls a script's message method, private ones and those of base classes too. An exception is
		/// printed and the frame goes on, as in Unity.
		/// </summary>
		static void Send(Component c, string message)
		{
			if (!(c is MonoBehaviour))
			{
				return;
			}
			Type type = c.GetType();
			string key = type.FullName + "." + message;
			MethodInfo m;
			if (!_methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				_methods[key] = m;
			}
			try
			{
				m?.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine("{0}.{1}: {2}", type.Name, message, e.InnerException);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (Step(routine))
			{
				_routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
			}
		}

		/// <summary>
		/// Runs a coroutine to its next yield. Whatever it yields (null, a WWW that is already done) waits
		/// one frame.
		/// </summary>
		static bool Step(IEnumerator routine)
		{
			try
			{
				return routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				return false;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// The host sets the pointer, mouse button 0 and the touches before each frame.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool MouseHeld;
		public static Touch[] Touches;
		static bool _held, _down, _up;

		internal static void Reset()
		{
			mousePosition = Vector3.zero;
			MouseHeld = _held = _down = _up = false;
			Touches = new Touch[0];
		}

		internal static void NextFrame()
		{
			_down = MouseHeld && !_held;
			_up = !MouseHeld && _held;
			_held = MouseHeld;
		}

		public static bool GetButtonDown(string button) { return _down; }
		public static bool GetButtonUp(string button) { return _up; }
		public static bool GetMouseButton(int button) { return _held; }
		public static bool GetMouseButtonDown(int button) { return _down; }
		public static bool GetMouseButtonUp(int button) { return _up; }
		public static int touchCount { get { return Touches.Length; } }
		public static Touch GetTouch(int index) { return Touches[index]; }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.LevelToLoad = name; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>
		/// An asset that the host registered, else a TextAsset from Resources/path.xml beside the program.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (Engine.Assets.TryGetValue(path, out asset))
			{
				return type.IsInstanceOfType(asset) ? asset : null;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
			if (!type.IsAssignableFrom(typeof(TextAsset)) || !File.Exists(file))
			{
				return null;
			}
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	/// <summary>
	/// Kept in memory for the run, and in a file between runs when the host names one.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> _values = new Dictionary<string, string>();
		static string _file;

		/// <summary>
		/// Starts afresh from the file's values, or empty when there is no file or it is null.
		/// </summary>
		internal static void KeepIn(string file)
		{
			_file = file;
			_values.Clear();
			if (file != null && File.Exists(file))
			{
				foreach (KeyValuePair<string, string> pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)))
				{
					_values[pair.Key] = pair.Value;
				}
			}
		}

		public static string GetString(string key)
		{
			string value;
			return _values.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			_values[key] = value;
			if (_file != null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_file)));
				File.WriteAllText(_file, JsonSerializer.Serialize(_values));
			}
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 852;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>
		/// Every enabled BoxCollider2D whose box holds the point, the topmost first: the nearest z, then
		/// the object made last.
		/// </summary>
		public static RaycastHit2D[] RaycastAll(Vector2 point, Vector2 direction)
		{
			return Engine.Objects.Select(o => o.GetComponent<BoxCollider2D>())
				.Where(b => b != null && b.enabled && b.Holds(point))
				.Reverse()
				.OrderBy(b => b.transform.position.z)
				.Select(b => new RaycastHit2D { collider = b })
				.ToArray();
		}
	}
}
