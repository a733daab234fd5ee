// Stand-in for the Unity engine (not available here): what Unity does and has no API for. Not Unity's API:
// it runs frames, resets everything, loads the scene that a builder makes for each index, keeps prefab
// assets and holds the input axes (the keyboard).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int building;
		internal static int frame;
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static void Reset() {
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null)
					Object.Destroy(go);
			objects.Clear();
			coroutines.Clear();
			contacts.Clear();
			scenes.Clear();
			axes.Clear();
			building = frame = 0;
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			QualitySettings.level = 0;
			Social.achievements.Clear();
			PlayerPrefs.Load();
			Random.InitState(0);
		}

		// Keeps an object as a prefab asset: out of the scene, no messages, copied whole by Instantiate.
		public static GameObject Prefab(string name) {
			var go = new GameObject(name);
			go.prefab = true;
			objects.Remove(go);
			return go;
		}

		internal static void LoadScene(int index, bool additive) {
			if (!additive)
				foreach (var go in objects.ToArray())
					if (go.transform.parent == null && !go.keep)
						Object.Destroy(go);
			var before = new HashSet<GameObject>(objects);
			building++;
			scenes[index]();
			building--;
			foreach (var go in objects.ToArray())
				if (!before.Contains(go) && go.transform.parent == null)
					go.Activate();
			if (!additive)
				foreach (var go in objects.ToArray())
					go.SendMessage("OnLevelWasLoaded", index);
		}

		public static void Run(float seconds) {
			for (float t = 0; t < seconds - 0.001f; t += Time.fixedDeltaTime)
				Frame();
		}

		static List<T> Live<T>() where T : Component {
			return Object.FindObjectsOfType<T>().Where(c => !(c is Behaviour b && !b.enabled)).ToList();
		}

		static void Each(string message) {
			foreach (var b in Live<MonoBehaviour>())
				if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
					b.Send(message);
		}

		public static void Frame() {
			frame++;
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Time.fixedDeltaTime;
			foreach (var b in Live<MonoBehaviour>())
				if (!b.started && !b.destroyed) {
					b.started = true;
					b.Send("Start");
				}
			if (Time.timeScale > 0) {
				Each("FixedUpdate");
				foreach (var body in Live<Rigidbody>())
					body.transform.position += body.velocity * Time.fixedDeltaTime;
				Collide();
				Resume(true);
			}
			Each("Update");
			Resume(false);
			Each("LateUpdate");
			coroutines.RemoveAll(c => c.done);
		}

		static void Resume(bool fixedStep) {
			foreach (var c in coroutines.ToArray())
				if (!c.done && c.waitFixed == fixedStep && (fixedStep || (frame >= c.resumeFrame && Time.time >= c.resumeAt)))
					c.Step();
		}

		// Sphere colliders that meet: OnCollisionEnter, or OnTriggerEnter/Exit when one is a trigger.
		static void Collide() {
			var colliders = Live<SphereCollider>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					SphereCollider a = colliders[i], b = colliders[j];
					if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)
						continue;
					bool touching = !a.destroyed && !b.destroyed && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy
						&& (a.transform.position - b.transform.position).magnitude < a.radius + b.radius;
					bool trigger = a.isTrigger || b.isTrigger;
					if (touching && contacts.Add((a, b))) {
						if (trigger) {
							a.gameObject.SendMessage("OnTriggerEnter", b);
							b.gameObject.SendMessage("OnTriggerEnter", a);
						} else {
							var velocity = Velocity(a) - Velocity(b);
							a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject, collider = b, relativeVelocity = velocity });
							b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject, collider = a, relativeVelocity = velocity });
						}
					} else if (!touching && contacts.Remove((a, b)) && trigger) {
						a.gameObject.SendMessage("OnTriggerExit", b);
						b.gameObject.SendMessage("OnTriggerExit", a);
					}
				}
		}

		static Vector3 Velocity(Collider c) {
			var body = c.GetComponent<Rigidbody>();
			return body == null ? Vector3.zero : body.velocity;
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 and read-only here, while in Unity 0.02 is only the default and the
		/// property can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		/// <summary>
		/// Returns deltaTime unsmoothed, unlike Unity.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Random {
		static System.Random generator = new System.Random(0);

		public static void InitState(int seed) {
			generator = new System.Random(seed);
		}

		public static int Range(int min, int max) {
			return max <= min ? min : generator.Next(min, max);
		}

		/// <summary>
		/// Never returns max here, since NextDouble stays below 1, while Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float)generator.NextDouble() * (max - min);
		}

		public static float value {
			get { return (float)generator.NextDouble(); }
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Application {
		public static bool isEditor {
			get { return false; }
		}

		public static void LoadLevel(int index) {
			// The scene loads at once, inside the calling code, while Unity completes the load in
			// the next frame.
			Engine.LoadScene(index, false);
		}

		public static void OpenURL(string url) {
			Debug.Log("Open URL > " + url);
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Input {
		public static float GetAxis(string axisName) {
			float value;
			// An axis with no value set gives 0 here, while Unity throws for an axis not defined
			// in its input settings.
			return Engine.axes.TryGetValue(axisName, out value) ? value : 0;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode {
		Single,
		Additive
	}

	public static class SceneManager {
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) {
			// Loads at once, like Application.LoadLevel here, while Unity completes the load in
			// the next frame.
			Engine.LoadScene(sceneBuildIndex, mode == LoadSceneMode.Additive);
		}
	}
}
