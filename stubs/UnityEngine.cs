// Stand-in for the Unity engine, not Unity itself: one scene of GameObjects, a fixed frame loop
// (Start, triggers, Update, coroutines, tweens), keyboard and mouse input that the host hands in,
// and scenes by build index. It holds only the members that src/ calls, and Engine, the few that
// the host (example/) needs to drive it. What a player would see or hear is printed as a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		// As in Unity, vectors closer than 1e-5 are equal.
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
	}

	// Holds its rotation as Euler angles, which is exact for turns about one axis, all the scripts make.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Color
	{
		public float a;
	}

	public class Object
	{
		static int s_count;
		internal int id = ++s_count;
		public string name;

		public static void Destroy(Object obj) => Engine.s_doomed.Add((GameObject)obj);

		// Clones a GameObject with copies of its components; the clone starts like a new object.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, m_self = source.m_self };
			foreach (var component in source.m_components.Skip(1))
			{
				var clone = (Component)component.MemberwiseClone();
				clone.id = ++s_count;
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour)
					behaviour.m_started = false;
				copy.m_components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeInHierarchy)
				Engine.Enable(copy);
			return copy;
		}

		public static Object FindObjectOfType(Type type) =>
			Engine.s_scene.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components).FirstOrDefault(type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		internal bool m_self = true;
		internal readonly List<Component> m_components = new List<Component>();
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.s_scene.Add(this);
		}

		public bool activeSelf => m_self;
		public bool activeInHierarchy => m_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			m_self = value;
			if (!was && activeInHierarchy && !Engine.s_building)
				Engine.Enable(this);
		}

		public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			m_components.Add(component);
			return component;
		}

		public static GameObject Find(string name) => Engine.s_scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.s_scene.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		Vector3 m_local;
		Transform m_parent;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		// Setting the parent keeps the world position; a child then moves with its parent.
		public Transform parent
		{
			get => m_parent;
			set { var world = position; m_parent = value; position = world; }
		}

		public Vector3 position
		{
			get => m_parent == null ? m_local : m_parent.position + m_local;
			set => m_local = m_parent == null ? value : value - m_parent.position;
		}

		// Turns the position about the point, and the rotation, by degrees around the axis.
		public void RotateAround(Vector3 point, Vector3 axis, float degrees)
		{
			Vector3 k = axis.normalized, v = position - point;
			double t = degrees * Math.PI / 180;
			float cos = (float)Math.Cos(t), sin = (float)Math.Sin(t), dot = k.x * v.x + k.y * v.y + k.z * v.z;
			var cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			position = point + v * cos + cross * sin + k * (dot * (1 - cos));
			rotation.eulerAngles = rotation.eulerAngles + k * degrees;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool m_started;

		// Runs the routine to its first yield now, then on from frame to frame.
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

		// Stops every routine that this behaviour started.
		public void StopAllCoroutines() => Engine.s_routines.RemoveAll(entry => entry.owner == this);
	}

	public class WaitForSeconds
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	// A sphere trigger: the scene sets its radius.
	public class Collider : Component
	{
		public float radius;
	}

	public class Camera : Component
	{
		public static Camera main =>
			GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class SpriteRenderer : Component
	{
		public Color color;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float pitch = 1;

		public void Play() => Engine.Report("music " + clip.name);

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Report("sound " + clip.name);
	}

	public enum KeyCode
	{
		None, Space, A, B, D, S, W, UpArrow, DownArrow, LeftArrow, RightArrow
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Engine.s_held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine.s_before.Contains(key);
		public static bool anyKeyDown => Engine.s_held.Any(GetKeyDown) || Engine.s_click;
		public static bool GetMouseButtonDown(int button) => button == 0 && Engine.s_click;
	}

	public static class Time
	{
		public static float deltaTime => 1f / 60;
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
	}

	public static class Random
	{
		static readonly System.Random s_random = new System.Random();

		// The maximum is excluded.
		public static int Range(int min, int max) => s_random.Next(min, max);
	}

	public static class Debug
	{
		public static void LogWarning(object message) => Engine.Report("warning " + message);
	}

	public static class Application
	{
		// The scene is replaced before the next frame, as Unity does at the end of this one.
		public static void LoadLevel(int index) => Engine.s_next = index;
	}

	/// <summary>
	/// The host's handle on the engine: the scenes it registers by build index, the frames it runs
	/// with the keys held, and the lines that report what a player would see or hear.
	/// </summary>
	public static class Engine
	{
		public static readonly List<string> Log = new List<string>();
		static readonly Dictionary<int, Action> s_builds = new Dictionary<int, Action>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> s_routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();
		static float s_time;
		internal static List<GameObject> s_scene = new List<GameObject>();
		internal static readonly List<GameObject> s_doomed = new List<GameObject>();
		internal static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_before = new HashSet<KeyCode>();
		internal static bool s_click, s_building;
		internal static int s_next = -1;

		public static void Register(int index, Action build) => s_builds[index] = build;

		// Replaces the scene with a new one that the registered action builds, then enables it.
		public static void Load(int index)
		{
			s_next = -1;
			s_scene = new List<GameObject>();
			s_touching.Clear();
			s_routines.Clear();
			s_doomed.Clear();
			LeanTween.s_tweens.Clear();
			Report("scene " + index);
			s_building = true;
			s_builds[index]();
			s_building = false;
			foreach (var behaviour in Behaviours().Where(b => b.gameObject.activeInHierarchy))
				Send(behaviour, "OnEnable");
		}

		// Keeps an object out of the scene, as a prefab is.
		public static void KeepOut(GameObject prefab) => s_scene.Remove(prefab);

		// One frame with these keys held and, if click, mouse button 0 going down.
		public static void Frame(bool click, params KeyCode[] held)
		{
			if (s_next >= 0)
				Load(s_next);
			s_before = s_held;
			s_held = new HashSet<KeyCode>(held);
			s_click = click;
			s_time += Time.deltaTime;
			var due = s_routines.ToList();
			foreach (var behaviour in Behaviours())
				Begin(behaviour);
			Triggers();
			foreach (var behaviour in Behaviours())
			{
				Begin(behaviour);
				if (behaviour.gameObject.activeInHierarchy)
					Send(behaviour, "Update");
			}
			foreach (var entry in due)
			{
				if (!s_routines.Remove(entry))
					continue;
				if (s_time + 1e-4f < entry.at)
					s_routines.Add(entry);
				else if (Live(entry.owner.gameObject))
					Resume(entry.owner, entry.routine);
			}
			LeanTween.Step();
			foreach (var doomed in s_doomed)
				s_scene.RemoveAll(o => Within(o, doomed));
			s_doomed.Clear();
		}

		internal static void Report(string line)
		{
			Log.Add(line);
			Console.WriteLine(line);
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				s_routines.Add((owner, routine, s_time + (routine.Current is WaitForSeconds wait ? wait.m_seconds : 0)));
		}

		internal static void Enable(GameObject gameObject)
		{
			foreach (var behaviour in gameObject.m_components.OfType<MonoBehaviour>().ToList())
				Send(behaviour, "OnEnable");
			foreach (var child in s_scene.Where(o => o.transform.parent == gameObject.transform && o.activeSelf).ToList())
				Enable(child);
		}

		static bool Live(GameObject gameObject) => gameObject.activeInHierarchy && s_scene.Contains(gameObject);

		static bool Within(GameObject gameObject, GameObject ancestor) =>
			gameObject == ancestor || (gameObject.transform.parent != null && Within(gameObject.transform.parent.gameObject, ancestor));

		static List<MonoBehaviour> Behaviours() => s_scene.ToList().SelectMany(o => o.m_components.OfType<MonoBehaviour>()).ToList();

		static void Begin(MonoBehaviour behaviour)
		{
			if (!behaviour.m_started && behaviour.gameObject.activeInHierarchy)
			{
				behaviour.m_started = true;
				Send(behaviour, "Start");
			}
		}

		// Colliders overlap while their centres are closer than their radii added up.
		static void Triggers()
		{
			var colliders = s_scene.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components.OfType<Collider>()).OrderBy(c => c.id).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; ++i)
				for (int j = i + 1; j < colliders.Count; ++j)
					if (colliders[i].gameObject != colliders[j].gameObject &&
						(colliders[i].transform.position - colliders[j].transform.position).magnitude < colliders[i].radius + colliders[j].radius)
						now.Add((colliders[i], colliders[j]));
			var before = s_touching;
			s_touching = now;
			foreach (var pair in before.Where(p => !now.Contains(p)))
				Touch(pair, "OnTriggerExit");
			foreach (var pair in now)
				Touch(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
		}

		// A pair one of whose objects has gone is dropped without a message.
		static void Touch((Collider a, Collider b) pair, string message)
		{
			if (!Live(pair.a.gameObject) || !Live(pair.b.gameObject))
				return;
			foreach (var behaviour in pair.a.gameObject.m_components.OfType<MonoBehaviour>().ToList())
				Send(behaviour, message, pair.b);
			foreach (var behaviour in pair.b.gameObject.m_components.OfType<MonoBehaviour>().ToList())
				Send(behaviour, message, pair.a);
		}

		// Calls a message by name, private or public, as Unity does.
		static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && method.GetParameters().Length == args.Length)
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
