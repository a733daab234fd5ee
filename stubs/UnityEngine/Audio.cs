// Stand-in for the Unity engine (not available here): audio. Each play is printed with the clip's name.
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;

		public void Play() {
			Debug.Log("Sound > play " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : ""));
		}

		/// <summary>
		/// Stop is empty here, while Unity's AudioSource.Stop halts the playing clip.
		/// </summary>
		public void Stop() {
		}

		public void PlayOneShot(AudioClip clip) {
			Debug.Log("Sound > play " + clip.name);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) {
			Debug.Log("Sound > play " + clip.name + " at " + position + ", volume " + volume.ToString("F2"));
		}
	}

	public class AnimationCurve {
		float time0, value0, time1, value1;

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve { time0 = timeStart, value0 = valueStart, time1 = timeEnd, value1 = valueEnd };
		}

		public float Evaluate(float time) {
			float t = Mathf.Clamp01((time - time0) / (time1 - time0));
			return value0 + (value1 - value0) * t * t * (3 - 2 * t);
		}
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		/// <summary>
		/// SetFloat accepts any name here and returns true, while Unity returns false for a
		/// parameter the mixer does not expose.
		/// </summary>
		public bool SetFloat(string name, float value) {
			values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) {
			return values.TryGetValue(name, out value);
		}
	}

	public class AudioMixerGroup : Object {
	}
}
