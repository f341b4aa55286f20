// Stand-in for the Unity engine (the host): the members that the scripts call, and Engine, a frame
// loop in place of Unity's player. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public static readonly Vector2 zero;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		/// <summary>
		/// Exact comparison here, while Unity's Vector2 == also counts vectors that are only
		/// approximately equal as equal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero;
		public static Vector3 up => new Vector3(0, 1, 0);
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	}

	public struct Quaternion { public static readonly Quaternion identity; }
	public enum ForceMode { Acceleration }
	public class HideInInspector : Attribute { }

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
	}

	public static class Random {
		static readonly System.Random random = new();
		public static float value => random.NextSingle();
		/// <summary>
		/// NextSingle is below 1, so max is never returned, while Unity's float Range includes max.
		/// </summary>
		public static float Range(float min, float max) => min + value * (max - min);
	}

	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
	public static class Application { public static int targetFrameRate; }
	/// <summary>
	/// Fixed size, while Unity reports the real screen.
	/// </summary>
	public static class Screen { public const int width = 1080, height = 1920; }
	public static class Time { public static float deltaTime, timeScale, fixedDeltaTime; }

	public struct Touch { public Vector2 deltaPosition; }

	// The phone's pointer, as the start (or a test) sets it.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static int touchCount;
		public static Touch touch;
		/// <summary>
		/// The button number is ignored, so every button reads as mouseHeld, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) => mouseHeld;
		public static Touch GetTouch(int index) => touch;
	}

	// Save writes them to a file in the working folder; the first read of a new scene loads it.
	public static class PlayerPrefs {
		internal static Dictionary<string, int> prefs;
		static Dictionary<string, int> Prefs => prefs ??= (File.Exists("PlayerPrefs.txt") ? File.ReadLines("PlayerPrefs.txt") : [])
			.Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		public static int GetInt(string key, int defaultValue) => Prefs.GetValueOrDefault(key, defaultValue);
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void Save() => File.WriteAllLines("PlayerPrefs.txt", Prefs.Select(p => p.Key + "=" + p.Value));
	}

	public class Object {
		public string name;

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			// Only this object and its components are copied, so child objects are left out, while
			// Unity copies the whole hierarchy.
			GameObject copy = (GameObject)original.MemberwiseClone();
			copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
			copy.components.ForEach(c => c.gameObject = copy);
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.position = position;
			Engine.scene.Add(copy);
			copy.components.ForEach(c => Engine.Send(c, "Awake"));
			return copy;
		}

		/// <summary>
		/// Removed from the scene at once, while Unity destroys the object after the current
		/// frame's update loop.
		/// </summary>
		public static void Destroy(GameObject gameObject) => Engine.scene.Remove(gameObject);
	}

	public class GameObject : Object {
		public string tag;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		/// <summary>
		/// Only the flag changes, and no OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.Send(component, "Awake");
			return component;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
		public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Transform parent;
		public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
		public Transform Find(string name) => Engine.scene.FirstOrDefault(g => g.transform.parent == this && g.name == name)?.transform;
	}

	public class Collider : Component { }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public void AddRelativeForce(Vector3 force, ForceMode mode) => velocity += force * Time.fixedDeltaTime;
	}

	public class Camera : Behaviour {
		public static Camera main;
		public float orthographicSize = 5;
		public float aspect => (float)Screen.width / Screen.height;
		void Awake() => main = this;
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
			(p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
	}

	public class WaitForSeconds(float seconds) { public float seconds = seconds; }

	/// <summary>
	/// The frame loop in place of Unity's player: Load starts a new scene, Frame plays one frame.
	/// </summary>
	public static class Engine {
		public static readonly List<GameObject> scene = new();
		static readonly HashSet<MonoBehaviour> started = new();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float wait)> coroutines = new();
		static float fixedTime;

		public static void Load() {
			scene.Clear();
			started.Clear();
			coroutines.Clear();
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			fixedTime = 0;
			PlayerPrefs.prefs = null;
		}

		public static void Frame() {
			Time.deltaTime = Time.timeScale / Application.targetFrameRate;
			Live<MonoBehaviour>().ForEach(b => { if (started.Add(b)) Send(b, "Start"); });
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) {
				Send("FixedUpdate");
				// Each rigidbody moves; within a unit of another object with a Collider, both trigger.
				foreach (Rigidbody r in Live<Rigidbody>()) {
					r.transform.position += r.velocity * Time.fixedDeltaTime;
					foreach (Collider c in Live<Collider>()) {
						Vector3 d = c.transform.position - r.transform.position;
						if (c.gameObject == r.gameObject || d.x * d.x + d.y * d.y + d.z * d.z >= 1) continue;
						// Sent again on every fixed step while the two stay close, while Unity
						// sends OnTriggerEnter only when they first overlap.
						r.gameObject.components.ForEach(b => Send(b, "OnTriggerEnter", c));
						c.gameObject.components.ForEach(b => Send(b, "OnTriggerEnter", r.GetComponent<Collider>()));
					}
				}
			}
			Send("Update");
			foreach (var c in coroutines.ToList()) {
				if (!coroutines.Remove(c)) continue;
				if (c.wait > Time.deltaTime) coroutines.Add((c.owner, c.routine, c.wait - Time.deltaTime));
				else Run(c.owner, c.routine);
			}
		}

		// To the next yield; a WaitForSeconds waits its seconds of scaled time.
		internal static void Run(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) coroutines.Add((owner, routine, routine.Current is WaitForSeconds w ? w.seconds : 0));
		}

		// Messages are the scripts' own private methods, found by name.
		internal static void Send(Component c, string message, params object[] args) =>
			c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(c, args);

		static void Send(string message) => Live<MonoBehaviour>().Where(started.Contains).ToList().ForEach(b => Send(b, message));

		static List<T> Live<T>() => scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>())
			.Where(c => c is not Behaviour b || b.enabled).ToList();
	}
}
