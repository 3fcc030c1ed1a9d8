// Plain stand-in for the Unity engine, which can't be had here: only the members that src/ calls,
// and Engine, which does the engine's part of each frame. It is not a copy of Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class SerializeField : Attribute {}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public Vector3 normalized => Distance(this, zero) == 0 ? zero : this * (1 / Distance(this, zero));
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator * (Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static float Distance (Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public override string ToString () => $"({x}, {y}, {z})";
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static float Range (float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static int Range (int min, int max) => random.Next(min, max);
	}

	public enum KeyCode { Return, Alpha1, Alpha2, Alpha3, UpArrow, DownArrow, LeftArrow, RightArrow }

	public static class Input {
		internal static KeyCode[] down = {};
		public static bool GetKeyDown (KeyCode key) => Array.IndexOf(down, key) >= 0;
	}

	public class GameObject {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public string name, tag;
		public Transform transform { get; }

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();
		public static GameObject FindGameObjectWithTag (string tag) => scene.Find(g => g.tag == tag);
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		/// <summary>
		/// Here forward is a plain field; in Unity setting it turns the transform.
		/// </summary>
		public Vector3 forward = new Vector3(0, 0, 1);
		/// <summary>
		/// Only the parent's position is added; Unity also applies the parent's rotation and scale.
		/// </summary>
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public void AddForce (Vector3 force) => velocity += force * Time.deltaTime;
	}

	/// <summary>
	/// Only holds its settings here; in Unity it locks the two bodies together.
	/// </summary>
	public class FixedJoint : Component {
		public bool enableCollision;
		public Rigidbody connectedBody;
	}

	public class BoxCollider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
	}

	public class WaitForSeconds (float seconds) {
		internal readonly float seconds = seconds;
	}

	public class WaitForEndOfFrame {}

	public class MonoBehaviour : Component {
		internal bool started;
		public static void print (object message) => Console.Error.WriteLine(message);
		public void StartCoroutine (IEnumerator routine) => Engine.Resume(routine);
	}

	// The engine's part: frames, scripts' messages, coroutines, bodies and box contacts.
	public static class Engine {
		static readonly List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)>();
		static readonly HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
		static float now;

		internal static void Resume (IEnumerator routine) {
			if (routine.MoveNext()) routines.Add((routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		public static void Unload () {
			GameObject.scene.Clear();
			routines.Clear();
			contacts.Clear();
		}

		// Runs one frame of dt seconds in which the keys are pressed; false once the scene is unloaded.
		public static bool Frame (float dt, params KeyCode[] keys) {
			Time.deltaTime = dt;
			now += dt;
			Input.down = keys;
			List<MonoBehaviour> scripts = All<MonoBehaviour>();
			foreach (MonoBehaviour script in scripts.Where(s => !s.started)) {
				script.started = true;
				Call(script, "Start");
			}
			scripts.ForEach(s => Call(s, "Update"));
			foreach (var r in routines.Where(r => r.at < now).ToList())
				if (routines.Remove(r)) Resume(r.routine);
			// Bodies move after Update here, and nothing pushes them apart, unlike Unity's
			// physics, which steps before Update and resolves contacts.
			All<Rigidbody>().ForEach(rb => rb.transform.position += rb.velocity * dt);
			List<BoxCollider> boxes = All<BoxCollider>();
			foreach (BoxCollider a in boxes)
				foreach (BoxCollider b in boxes) {
					bool touch = Root(a.transform) != Root(b.transform) && Overlap(a, b);
					if (touch == contacts.Contains((a, b))) continue;
					if (touch) contacts.Add((a, b)); else contacts.Remove((a, b));
					Collision collision = new Collision { gameObject = b.gameObject };
					a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, touch ? "OnCollisionEnter" : "OnCollisionExit", collision));
				}
			All<UI.Text>().ForEach(t => t.Render());
			return GameObject.scene.Count > 0;
		}

		static List<T> All<T> () => GameObject.scene.SelectMany(g => g.components.OfType<T>()).ToList();

		static void Call (MonoBehaviour script, string message, params object[] args) =>
			script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);

		static Transform Root (Transform t) => t.parent == null ? t : Root(t.parent);

		/// <summary>
		/// Overlap compares unrotated boxes centred on their transforms. Contact messages here
		/// reach any box's scripts, with no Rigidbody needed as Unity requires.
		/// </summary>
		static bool Overlap (BoxCollider a, BoxCollider b) {
			Vector3 d = a.transform.position - b.transform.position, reach = (a.size + b.size) * 0.5f;
			return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
		}
	}
}

namespace UnityEngine.UI {
	// The screen: at the end of each frame, a Text whose value has changed is written to standard output.
	public class Text : Component {
		string shown = "";
		public string text = "";

		internal void Render () {
			if (text != shown) Console.WriteLine(gameObject.name + ": " + text);
			shown = text;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// No other scene exists here: the current one is unloaded and the start ends.
		public static void LoadScene (int sceneBuildIndex) {
			Console.WriteLine("Loading scene " + sceneBuildIndex + ": not in this build");
			Engine.Unload();
		}
	}
}
