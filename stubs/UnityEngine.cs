// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only
// the members that src/ calls, written from its callers. Host does the rest of the host's part
// for the example and the tests: a fresh scene, and one frame at a time with given keys down.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal virtual bool Gone => destroyed;
		static bool IsNull(Object o) => o is null || o.Gone;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static GameObject Instantiate(GameObject original) => Host.Copy(original, null);
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored here, while Unity applies it to the copy.
			var copy = Host.Copy(original, null);
			copy.transform.position = position;
			return copy;
		}
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(GameObject obj) => Host.pending.Add(obj);
		public static Object FindObjectOfType(Type type) => Host.Live().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.objects.Add(this);
		}
		/// <summary>Active, in the scene, and every parent live too.</summary>
		public bool activeInHierarchy => !destroyed && inScene && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes here, while Unity would also call OnDisable or OnEnable on the
		/// object's behaviours.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<T>() is T found)
					return found;
			return default;
		}
		public T AddComponent<T>() where T : Component, new()
		{
			// Unity calls Awake, and then OnEnable, on a new component of an active object at
			// once; nothing here ever calls Awake.
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool Gone => gameObject is null || gameObject.Gone;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		/// <summary>World position: the parent's plus the local one.</summary>
		public Vector3 position
		{
			// Parent rotation and scale are ignored here, unlike Unity's transform, which applies
			// both; Translate also moves in world space, where Unity's default is self space.
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}
		public Transform parent
		{
			get => _parent;
			set
			{
				var world = position;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = world;
			}
		}
		public void SetParent(Transform p) => parent = p;
		public void Translate(Vector3 v) => position += v;
	}

	public class MonoBehaviour : Component
	{
		internal class Routine { public IEnumerator e; public float at; public int frame; }
		internal bool started;
		internal List<Routine> routines = new List<Routine>();

		/// <summary>Runs to the first yield at once.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Routine { e = routine };
			routines.Add(r);
			Step(r);
		}
		public void StopCoroutine(IEnumerator routine) => routines.RemoveAll(r => r.e == routine);
		public void StopAllCoroutines() => routines.Clear();
		internal void Step(Routine r)
		{
			if (!r.e.MoveNext()) { routines.Remove(r); return; }
			r.frame = Host.frame;
			r.at = r.e.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, time, timeScale = 1;
	}

	public enum KeyCode { E, R, LeftArrow, RightArrow }

	public static class Input
	{
		internal static string[] keys = new string[0];
		public static bool anyKeyDown => keys.Length > 0;
		public static bool GetKeyDown(string name) => keys.Contains(name);
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().Replace("Arrow", "").ToLower());
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) => rng = new System.Random(seed);
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine(message);
	}

	public class Collider2D : Component { }

	/// <summary>An axis-aligned box centred on its object.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal bool Overlaps(BoxCollider2D o)
		{
			var d = transform.position - o.transform.position;
			return Math.Abs(d.x) * 2 < size.x + o.size.x && Math.Abs(d.y) * 2 < size.y + o.size.y;
		}
	}

	public class Camera : Component
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public static Camera main => Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
	}

	public class SpriteRenderer : Component { public Sprite sprite; }
	public class Sprite : Object { }

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		/// <summary>A critically damped spring toward target that settles in about smoothTime.</summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
		{
			// Unlike Unity's SmoothDamp, this has no maxSpeed limit and no check that keeps the
			// result from overshooting the target.
			float omega = 2 / smoothTime, x = omega * Time.deltaTime;
			float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
			var change = current - target;
			var temp = (velocity + change * omega) * Time.deltaTime;
			velocity = (velocity - temp * omega) * decay;
			return target + (change + temp) * decay;
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
		public static Color red => new Color(1, 0, 0, 1);
		public static Color green => new Color(0, 1, 0, 1);
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static float Sin(float f) => MathF.Sin(f);
		public static int Max(int a, int b) => Math.Max(a, b);
	}

	/// <summary>The host's part: builds no scene itself, but runs the one that the caller builds.</summary>
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>(), pending = new List<GameObject>();
		internal static string sceneName;
		internal static int frame;
		static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Ends the scene there was and starts an empty one.</summary>
		public static void NewScene(string name)
		{
			objects.ForEach(g => g.destroyed = true);
			objects.Clear();
			pending.Clear();
			contacts.Clear();
			sceneName = name;
			Time.time = 0;
			Time.timeScale = 1;
		}

		/// <summary>Keeps the object out of the scene, as a prefab to instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.inScene = false;
			return go;
		}

		/// <summary>Runs one frame of the given length with these keys down.</summary>
		public static void Frame(float seconds, params string[] keys)
		{
			frame++;
			Input.keys = keys;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			for (bool any = true; any;)
			{
				any = false;
				foreach (var b in Behaviours())
					if (!b.started && b.gameObject.activeInHierarchy)
					{
						b.started = any = true;
						Call(b, "Start");
					}
			}
			if (Time.timeScale > 0)
				Send("FixedUpdate", Behaviours());
			var colliders = Live().SelectMany(g => g.components.OfType<BoxCollider2D>()).ToArray();
			var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					BoxCollider2D a = colliders[i], b = colliders[j];
					// Any two overlapping boxes raise OnTriggerEnter2D here, while Unity needs a
					// Rigidbody2D and isTrigger set on at least one of them; no stay or exit
					// messages are sent.
					if (a.Overlaps(b) && touching.Add((a, b)) && !contacts.Contains((a, b)))
					{
						Send("OnTriggerEnter2D", Behaviours(a.gameObject), b);
						Send("OnTriggerEnter2D", Behaviours(b.gameObject), a);
					}
				}
			contacts = touching;
			Send("Update", Behaviours());
			foreach (var b in Behaviours())
				foreach (var r in b.routines.ToArray())
					if (b.gameObject.activeInHierarchy && b.routines.Contains(r) && r.frame < frame && Time.time + 1e-4f >= r.at)
						b.Step(r);
			Send("LateUpdate", Behaviours());
			foreach (var g in pending.ToArray())
				Kill(g);
			pending.Clear();
		}

		internal static IEnumerable<GameObject> Live() => objects.ToArray().Where(g => g.activeInHierarchy);
		static IEnumerable<MonoBehaviour> Behaviours(params GameObject[] of) =>
			(of.Length == 0 ? objects.ToArray() : of).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());

		static void Send(string message, IEnumerable<MonoBehaviour> to, params object[] args)
		{
			foreach (var b in to)
				if (b.gameObject.activeInHierarchy)
					Call(b, message, args);
		}
		/// <summary>Finds the message by name, private ones and those of base classes too.</summary>
		static void Call(MonoBehaviour b, string message, params object[] args)
		{
			var key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out var method))
				for (var t = b.GetType(); method == null && t != null; t = t.BaseType)
					messages[key] = method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static void Kill(GameObject g)
		{
			// Neither OnDisable nor OnDestroy is sent here, as Unity would send them.
			g.destroyed = true;
			objects.Remove(g);
			g.transform.parent?.children.Remove(g.transform);
			foreach (var child in g.transform.children.ToArray())
				Kill(child.gameObject);
		}

		internal static GameObject Copy(GameObject original, Transform parent)
		{
			// The copy keeps the original's name, while Unity appends "(Clone)".
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			foreach (var c in original.components)
			{
				// A shallow copy: fields that refer to the original's own children still point at
				// those children, where Unity remaps such references to the copy's.
				var k = c.Clone();
				k.gameObject = copy;
				if (k is MonoBehaviour b)
				{
					b.started = false;
					b.routines = new List<MonoBehaviour.Routine>();
				}
				copy.components.Add(k);
			}
			foreach (var child in original.transform.children)
				Copy(child.gameObject, copy.transform);
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Host.sceneName };
		/// <summary>The scene there was ends with this frame.</summary>
		public static void LoadScene(string name)
		{
			// Every object is destroyed at the end of this frame and no scene is loaded, and the
			// name changes at once, while in Unity the active scene changes only when the new one
			// has loaded, on a later frame.
			Host.pending.AddRange(Host.objects);
			Host.sceneName = name;
		}
	}
}
