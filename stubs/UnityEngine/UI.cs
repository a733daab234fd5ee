// Stand-in for the Unity engine (not available here): the UI components and their events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public class UnityEvent {
		readonly List<Action> listeners = new List<Action>();

		public void AddListener(Action call) {
			listeners.Add(call);
		}

		public void RemoveListener(Action call) {
			listeners.Remove(call);
		}

		public void Invoke() {
			foreach (var call in listeners.ToArray())
				call();
		}
	}

	public class UnityEvent<T0> {
		readonly List<Action<T0>> listeners = new List<Action<T0>>();

		public void AddListener(Action<T0> call) {
			listeners.Add(call);
		}

		public void Invoke(T0 arg) {
			foreach (var call in listeners.ToArray())
				call(arg);
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class CanvasRenderer : Component {
	}

	public class Graphic : MonoBehaviour {
		public Color color = Color.white;

		public virtual bool Raycast(Vector2 sp, Camera eventCamera) {
			return true;
		}
	}

	public class Image : Graphic {
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Button : MonoBehaviour {
		public UnityEvent onClick = new UnityEvent();
		public bool interactable = true;
	}

	public class Slider : MonoBehaviour {
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		float current;

		public float value {
			get { return current; }
			set {
				// The range is fixed at 0 to 1 here, while Unity's Slider clamps to its minValue
				// and maxValue, which default to 0 and 1.
				value = Mathf.Clamp01(value);
				if (value != current) {
					current = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}
}
