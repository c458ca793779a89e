// Stand-in for the Unity engine: the members this code uses, and the frame loop (Engine.Run), 60 frames a second.
global using Vector3 = System.Numerics.Vector3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class SerializeField : Attribute { }

	public class Object {
		public static implicit operator bool(Object o) => o != null && GameObject.all.Contains(o as GameObject ?? ((Component)o).gameObject);
		/// <summary>
		/// Only the component types are copied, each with default fields, and rotation is ignored,
		/// unlike Unity, which clones field values and rotation.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var g = new GameObject();
			g.transform.localPosition = position;
			foreach (var c in original.components) g.Add(c.GetType());
			return g;
		}
		public static T[] FindObjectsOfType<T>() => GameObject.all.SelectMany(g => g.components.OfType<T>()).ToArray();
		/// <summary>
		/// Removal is immediate here, unlike Unity, which destroys the object at the end of the
		/// frame.
		/// </summary>
		public static void Destroy(GameObject g) => GameObject.all.Remove(g);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 position => parent == null ? localPosition : parent.position + localPosition;
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new();
		internal List<Component> components = new();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public GameObject() { transform = new Transform { gameObject = this }; all.Add(this); }
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component => (T)Add(typeof(T));
		internal Component Add(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class MonoBehaviour : Component {
		public bool enabled = true;
		internal bool started;
		internal static List<(MonoBehaviour target, string method, double due, float rate)> pending = new();
		public void Invoke(string method, float time) => InvokeRepeating(method, time, 0);
		public void InvokeRepeating(string method, float time, float rate) => pending.Add((this, method, Time.time + time, rate));
		public void CancelInvoke(string method) => pending.RemoveAll(p => p.target == this && p.method == method);
		internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
	}

	public static class Engine {
		public static void Run(float seconds) {
			for (int frame = 0; frame < Math.Round(seconds * 60); frame++) {
				var behaviours = GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
				foreach (var b in behaviours.Where(b => !b.started)) {
					b.started = true;
					b.Call("Start");
				}
				Time.time += Time.timeScale / 60;
				foreach (var p in MonoBehaviour.pending.Where(p => p.due <= Time.time + 1e-4).ToList()) {
					MonoBehaviour.pending.Remove(p);
					if (p.rate > 0) MonoBehaviour.pending.Add(p with { due = p.due + p.rate });
					p.target.Call(p.method);
				}
				// Update runs here on every behaviour, even a disabled one or one on an inactive
				// object, unlike Unity, which skips both.
				foreach (var b in behaviours) b.Call("Update");
				Input.key = KeyCode.None;
			}
		}
	}

	public struct Quaternion { public static Quaternion identity; }
	public static class Application { public static int targetFrameRate; }
	public static class Time { public static float timeScale = 1; public static double time; }
	public enum KeyCode { None, Escape }
	public static class Input {
		public static KeyCode key;
		public static bool GetKeyUp(KeyCode k) => key == k;
	}
	public static class Random {
		static System.Random random = new();
		public static int Range(int min, int max) => random.Next(min, max);
	}
	public static class PlayerPrefs {
		static Dictionary<string, int> values = new();
		public static int GetInt(string key) => values.GetValueOrDefault(key);
		/// <summary>
		/// Values live only in memory here, unlike Unity, which keeps them across runs.
		/// </summary>
		public static void SetInt(string key, int value) => values[key] = value;
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
	public class Slider : Component { public float value; }
}

namespace UnityEngine.Events {
	public class UnityEvent {
		Action listeners;
		public void AddListener(Action call) => listeners += call;
		public void Invoke() => listeners?.Invoke();
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene { public int buildIndex; }
	public static class SceneManager {
		public static Action<int> build;
		static int active;
		public static Scene GetActiveScene() => new Scene { buildIndex = active };
		public static void LoadScene(int buildIndex) {
			GameObject.all.Clear();
			MonoBehaviour.pending.Clear();
			active = buildIndex;
			build(buildIndex);
		}
	}
}
