// Stand-in for the Unity engine (not available here): camera, light, physics, settings, saved prefs,
// resources and the social platform (a local one).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public bool orthographic;

		public static Camera main {
			get { return Array.Find(Object.FindObjectsOfType<Camera>(), c => c.enabled && c.CompareTag("MainCamera")); }
		}
	}

	public class FlareLayer : Behaviour {
	}

	public enum LightType {
		Spot,
		Directional,
		Point
	}

	public enum LightShadows {
		None,
		Hard,
		Soft
	}

	public class Light : Behaviour {
		public LightType type = LightType.Point;
		public LightShadows shadows;
	}

	public enum ForceMode {
		Force,
		Acceleration
	}

	// Moves its transform by its velocity each fixed step; no gravity.
	public class Rigidbody : Component {
		public Vector3 velocity;

		// a mass of 1: both modes give the same change
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			velocity += force * Time.fixedDeltaTime;
		}
	}

	public class PhysicMaterial : Object {
		public PhysicMaterial(string name) {
			this.name = name;
		}
	}

	public class Collider : Component {
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class Collision {
		public GameObject gameObject;
		public Collider collider;
		public Vector3 relativeVelocity;
	}

	public struct LayerMask {
		static readonly string[] names = { "Default", "Vehicles", "Buildings", "Human" };
		public int value;

		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask(int value) {
			return new LayerMask { value = value };
		}

		public static int NameToLayer(string layerName) {
			int index = Array.IndexOf(names, layerName);
			return index <= 0 ? index : index + 7;
		}
	}

	public static class Physics {
		/// <summary>
		/// Only sphere colliders that are not triggers count here, while Unity tests every collider
		/// type and, with default settings, triggers too.
		/// </summary>
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) {
			return Array.Exists(Object.FindObjectsOfType<SphereCollider>(), c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0
				&& (c.transform.position - position).magnitude < radius + c.radius);
		}
	}

	public static class QualitySettings {
		public static readonly string[] names = { "Low", "Medium", "High" };
		internal static int level;

		public static int GetQualityLevel() {
			return level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges) {
			level = index;
		}
	}

	public static class GeometryUtility {
		public static Plane[] CalculateFrustumPlanes(Camera camera) {
			// Six empty planes come back here, while Unity computes them from the camera's view
			// and projection.
			return new Plane[6];
		}
	}

	public static class Gizmos {
		public static Color color;

		/// <summary>
		/// Nothing is drawn here, while Unity draws the frustum in the Scene view.
		/// </summary>
		public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) {
		}
	}

	// Kept on disk at path (the GOTGOT_PREFS variable, or GotGot/prefs.txt in the user's data folder).
	public static class PlayerPrefs {
		public static string path = Environment.GetEnvironmentVariable("GOTGOT_PREFS")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GotGot", "prefs.txt");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null)
					Load();
				return values;
			}
		}

		internal static void Load() {
			values = new Dictionary<string, string>();
			if (File.Exists(path))
				foreach (var line in File.ReadAllLines(path)) {
					int tab = line.IndexOf('\t');
					values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static string GetString(string key, string defaultValue = "") {
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0) {
			return HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetString(string key, string value) {
			Values[key] = value;
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value) {
			SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			var lines = new List<string>();
			foreach (var pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	// Resources/NAME.txt beside the program.
	public static class Resources {
		public static T Load<T>(string path) where T : TextAsset, new() {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new T { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	// A local platform: a local user that signs in, achievements kept in memory.
	public static class Social {
		internal static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public static readonly ILocalUser localUser = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			achievements[achievementID] = Math.Max(progress, achievements.ContainsKey(achievementID) ? achievements[achievementID] : 0);
			callback(true);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback) {
			var list = new List<IAchievement>();
			foreach (var pair in achievements)
				list.Add(new Achievement { id = pair.Key, percentCompleted = pair.Value });
			callback(list.ToArray());
		}

		public static void ShowAchievementsUI() {
			Debug.Log("Achievements UI > " + achievements.Count + " achievements");
			foreach (var pair in achievements)
				Debug.Log("  " + pair.Key + ": " + pair.Value.ToString("F0", CultureInfo.InvariantCulture) + "%");
		}

		public static void ShowLeaderboardUI() {
			Debug.Log("Leaderboard UI > " + localUser.userName);
		}

		class LocalUser : ILocalUser {
			public string userName { get { return "Local player"; } }

			public void Authenticate(Action<bool> callback) {
				callback(true);
			}
		}

		class Achievement : IAchievement {
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100; } }
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement {
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}
}
