// Stand-in for the Unity engine, which can't be had here: a scene of GameObjects and their components, the
// engine's messages, coroutines, a frame loop of fixed steps, levels built by the host, and flat ground at y = 0.
// There is no renderer, no asset and no physics beyond what the level's code reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// A prefab is an inactive GameObject; its copy is active, with copies of its components.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original, copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Copies are shallow, so a component field that points at the prefab's own objects
			// still points there. Unity instead repoints such references to the copy.
			foreach (Component c in source.components.Skip(1))
			{
				copy.Add((Component)c.MemberwiseClone());
			}
			return copy;
		}

		/// <summary>
		/// This acts at once and accepts only a GameObject. Unity delays destruction to the end of
		/// the frame and also destroys single components.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = (GameObject)obj;
			go.SetActive(false);
			foreach (MonoBehaviour s in go.Scripts())
			{
				s.Message("OnDestroy");
			}
			GameObject.scene.Remove(go);
			MonoBehaviour.StopAll(go);
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
			transform = AddComponent<Transform>();
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Add(c);
			return c;
		}

		internal void Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour s)
			{
				// Awake runs as soon as a script is added, even on an inactive prefab. Unity waits
				// until the object is active.
				s.Message("Awake");
				if (activeSelf)
				{
					s.Message("OnEnable");
				}
			}
		}

		internal MonoBehaviour[] Scripts() => components.OfType<MonoBehaviour>().ToArray();

		/// <summary>
		/// Coroutines keep running while the object is inactive, whereas Unity stops them on
		/// SetActive(false).
		/// </summary>
		public void SetActive(bool value)
		{
			if (value != activeSelf)
			{
				activeSelf = value;
				foreach (MonoBehaviour s in Scripts())
				{
					s.Message(value ? "OnEnable" : "OnDisable");
				}
			}
		}

		/// <summary>
		/// Messages reach the scripts of an inactive object too, whereas Unity sends none to
		/// inactive objects.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour s in Scripts())
			{
				received |= s.Message(methodName, value);
			}
			if (!received)
			{
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) => scene.Find(g => g.activeSelf && g.name == name);

		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(g => g.activeSelf && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
			public float wake;
		}

		static List<Routine> routines = new List<Routine>();
		bool started;

		// Engine messages reach private methods by name; a method that returns IEnumerator runs as a coroutine.
		internal bool Message(string method, object value = null, string routine = null)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
			{
				return false;
			}
			object[] args = m.GetParameters().Length > 0 ? new[] { value } : null;
			if (m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator steps)
			{
				Begin(steps, routine);
			}
			return true;
		}

		public void StartCoroutine(IEnumerator routine) => Begin(routine, null);

		public void StartCoroutine(string methodName) => Message(methodName, null, methodName);

		public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.owner == this && r.name == methodName);

		public void InvokeRepeating(string methodName, float time, float repeatRate) => Begin(Repeat(methodName, time, repeatRate), null);

		IEnumerator Repeat(string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			while (true)
			{
				Message(methodName);
				yield return new WaitForSeconds(repeatRate);
			}
		}

		// A coroutine runs at once up to its first yield.
		void Begin(IEnumerator steps, string name)
		{
			Routine r = new Routine { owner = this, name = name, steps = steps };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			if (r.steps.MoveNext())
			{
				r.wake = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
			}
			else
			{
				routines.Remove(r);
			}
		}

		internal static void StopAll(GameObject go) => routines.RemoveAll(r => r.owner.gameObject == go);

		static MonoBehaviour[] Active() => GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.Scripts()).ToArray();

		internal static void Frame()
		{
			Time.frame++;
			foreach (MonoBehaviour s in Active().Where(s => !s.started))
			{
				s.started = true;
				s.Message("Start");
			}
			foreach (MonoBehaviour s in Active())
			{
				s.Message("Update");
			}
			foreach (Routine r in routines.ToArray())
			{
				if (routines.Contains(r) && r.wake <= Time.time + 0.001f)
				{
					Step(r);
				}
			}
			foreach (MonoBehaviour s in Active())
			{
				s.Message("LateUpdate");
			}
		}
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		internal static int frame;
		public const float deltaTime = 0.02f;
		public static float time => frame * deltaTime;

		// The frame loop: runs the game for that many seconds, in frames of deltaTime.
		public static void Run(float seconds)
		{
			for (int n = (int)MathF.Round(seconds / deltaTime); n > 0; n--)
			{
				MonoBehaviour.Frame();
			}
		}
	}

	public static class Application
	{
		public static bool isEditor;
		public static string loadedLevelName = "";
		// The builders of the levels, registered by the host; a level with none loads an empty scene.
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();

		public static void LoadLevel(string name)
		{
			foreach (GameObject go in GameObject.scene.ToArray())
			{
				Object.Destroy(go);
			}
			loadedLevelName = name;
			Debug.Log("Loading level " + name);
			if (levels.TryGetValue(name, out Action build))
			{
				build();
			}
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => a * -1;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		// The shortest rotation that turns the unit vector from onto the unit vector to.
		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Quaternion q = new Quaternion { x = from.y * to.z - from.z * to.y, y = from.z * to.x - from.x * to.z, z = from.x * to.y - from.y * to.x, w = 1 + from.x * to.x + from.y * to.y + from.z * to.z };
			float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion { x = q.x / n, y = q.y / n, z = q.z / n, w = q.w / n };
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
	}

	public class AudioSource : Behaviour
	{
		public float volume;
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public int particleCount;
		public bool isPlaying;
		public void Emit(int count) => particleCount += count;
		public void Play() => isPlaying = true;
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
	}

	public static class Physics
	{
		// The only collider is flat ground at y = 0.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { point = origin + direction * (origin.y / -direction.y), normal = Vector3.up };
			return origin.y > 0 && direction.y < 0;
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		/// <summary>
		/// Math.Clamp throws when min is greater than max, whereas Unity's Mathf.Clamp does not.
		/// </summary>
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Floor(float f) => MathF.Floor(f);
	}

	public static class Random
	{
		static System.Random source = new System.Random();
		public static int Range(int min, int max) => source.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed width, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width = 800;
	}

	public static class Input
	{
		/// <summary>
		/// Always false: no key is ever read.
		/// </summary>
		public static bool GetKeyDown(string name) => false;
	}

	public static class Resources
	{
		// There are no asset files: a missing asset is null, as in Unity.
		public static Object Load(string path) => null;
	}

	// Kept in a file of the working folder, so progress survives a restart.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		public static int GetInt(string key) => values.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => values[key] = value;
		public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
	}
}
