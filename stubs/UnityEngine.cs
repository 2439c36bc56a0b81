// Stands in for the Unity engine: a plain world of objects stepped one frame at a time by Engine.Step,
// with no rendering and no sound. Only the members that the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Destroy acts at once here: the object leaves GameObject.all and turns false immediately.
	/// Unity delays destruction until after the current frame's update loop.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static void Destroy(Object o)
		{
			o.destroyed = true;
			if (o is GameObject g)
			{
				GameObject.all.Remove(g);
				g.components.ForEach(c => c.destroyed = true);
			}
			if (o is Component c) c.gameObject.components.Remove(c);
		}

		/// <summary>
		/// The copy is always active and gets its components by shallow MemberwiseClone. Unity's
		/// Instantiate keeps the original's active state and copies the whole hierarchy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.position = position;
			foreach (var c in original.components)
			{
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new();
		internal List<Component> components = new();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;

		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToArray()) received |= Engine.Call(b, methodName);
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeSelf && g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.activeSelf && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 eulerAngles;
		public Transform parent { get; private set; }
		public Vector3 up => new Vector3(-(float)Math.Sin(eulerAngles.z * Math.PI / 180), (float)Math.Cos(eulerAngles.z * Math.PI / 180), 0);
		public void SetParent(Transform parent) => this.parent = parent;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		internal static List<(float at, MonoBehaviour owner, IEnumerator routine)> waiting = new();

		/// <summary>
		/// This stub only understands WaitForSeconds yields and casts every yielded value to it.
		/// Unity also accepts null, other yield instructions and nested coroutines.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) waiting.Add((Time.time + ((WaitForSeconds)routine.Current).seconds, this, routine));
		}

		public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName);
		}

		public static void print(object message) => Debug.Log(message);
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The engine's loop, which Unity runs itself: Step plays one frame of 1/60 s.</summary>
	public static class Engine
	{
		static HashSet<(Collider2D, Collider2D)> touching = new();

		public static void Step()
		{
			Time.time += Time.deltaTime;
			Awaken();
			foreach (var body in Live<Rigidbody2D>())
			{
				if (!body.isKinematic) body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
				body.transform.position += (Vector3)body.velocity * Time.deltaTime;
			}
			var colliders = Live<Collider2D>().Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Vector3 d = a.transform.position - b.transform.position;
					// Two colliders touch when their centres are less than 1 apart on both axes.
					// An enter message goes out only on the first frame of contact. Unlike Unity's
					// physics, nothing pushes the bodies apart.
					if (Math.Abs(d.x) >= 1 || Math.Abs(d.y) >= 1 || !now.Add((a, b)) || touching.Contains((a, b))) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					foreach (var (self, other) in new[] { (a, b), (b, a) })
						foreach (var behaviour in self.gameObject.components.OfType<Behaviour>().ToArray())
							Send(behaviour, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
				}
			touching = now;
			foreach (var b in Live<Behaviour>()) Send(b, "Update");
			var due = MonoBehaviour.waiting.Where(w => w.at <= Time.time).ToArray();
			MonoBehaviour.waiting.RemoveAll(w => w.at <= Time.time);
			foreach (var w in due) if (w.owner && w.owner.gameObject.activeSelf) w.owner.StartCoroutine(w.routine);
			foreach (var message in new[] { "LateUpdate", "OnGUI" })
				foreach (var b in Live<Behaviour>()) Send(b, message);
		}

		/// <summary>Awake, then Start, for the behaviours that are new on active objects.</summary>
		internal static void Awaken()
		{
			foreach (var b in Live<Behaviour>().Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
			foreach (var b in Live<Behaviour>().Where(b => b.enabled && !b.started)) { b.started = true; Call(b, "Start"); }
		}

		static IEnumerable<T> Live<T>() => GameObject.all.ToArray().Where(g => g && g.activeSelf).SelectMany(g => g.components.OfType<T>().ToArray());

		static void Send(Behaviour b, string message, params object[] arguments)
		{
			if (b && b.enabled && b.started && b.gameObject.activeSelf) Call(b, message, arguments);
		}

		internal static bool Call(Behaviour b, string message, params object[] arguments)
		{
			var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.ConvertAll(arguments, a => a.GetType()), null);
			method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			return method != null;
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => default;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

		public static float Distance(Vector3 a, Vector3 b) => Mathf.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
	}

	public struct Quaternion
	{
		public static Quaternion identity => default;
	}

	public static class Mathf
	{
		public static float Round(float f) => (float)Math.Round(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time;
		public static float deltaTime => timeScale / 60;
		public static float unscaledDeltaTime => 1f / 60;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
		/// <summary>
		/// Does nothing here, and the values live only in memory. In Unity, Save writes them to
		/// disk.
		/// </summary>
		public static void Save() { }
		public static void DeleteAll() => ints.Clear();
	}

	public static class Application
	{
		/// <summary>Receives each message and its stack trace (none here).</summary>
		public static Action<string, string> logMessageReceived;
	}

	public static class Debug
	{
		public static void Log(object message) => Application.logMessageReceived?.Invoke(message.ToString(), "");
	}

	public class Camera : Behaviour
	{
		public float aspect;
		public float orthographicSize;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1;
		public Vector2 velocity;
	}

	/// <summary>A unit square at its transform.</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class PolygonCollider2D : Collider2D { }
	public class BoxCollider2D : Collider2D { }

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public class SpriteRenderer : Behaviour { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool mute;
		public void PlayOneShot(AudioClip clip) => Debug.Log("PlayOneShot " + clip.name);
	}

	public struct AnimatorStateInfo { }

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		/// <summary>The behaviours of the default state, as the scene's animator controller gives them.</summary>
		public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];

		void Start()
		{
			foreach (var b in behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
		}
	}

	/// <summary>No sign-in here: the score is only logged.</summary>
	public static class Social
	{
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("ReportScore " + score + " to " + board);
			callback(false);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static event Action<string> sceneLoaded;

		/// <summary>Destroys every object, has whoever plays the engine's part build the scene, and starts it.</summary>
		public static void LoadScene(string sceneName)
		{
			foreach (var g in GameObject.all.ToArray()) Object.Destroy(g);
			sceneLoaded?.Invoke(sceneName);
			Engine.Awaken();
		}
	}
}
