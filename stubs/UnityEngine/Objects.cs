// Stand-in for the Unity engine: scene objects, components and the host's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : (object)a == b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Takes only a GameObject: passing a component throws InvalidCastException here, while
		/// Unity clones the component's object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.components.Clear();
			foreach (Component c in source.components) {
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				if (clone is Renderer r) {
					r.material = new Material { color = r.material.color };
				} else if (clone is MonoBehaviour b) {
					b.sent = new HashSet<string>();
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Destroys at once, unlike Unity, which destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			obj.destroyed = true;
			if (obj is GameObject go) {
				go.components.ForEach(c => c.destroyed = true);
				Engine.objects.Remove(go);
			}
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			// Made while the engine loads or runs a scene: part of it; else an asset (a prefab).
			if (Engine.running) {
				Engine.objects.Add(this);
			}
		}

		public bool activeSelf { get; private set; } = true;
		public Transform transform { get { return GetComponent<Transform>(); } }

		public void SetActive(bool value) { activeSelf = value; }

		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Awake waits for the next Engine.Step here, unlike Unity, which calls it inside
		/// AddComponent on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T com = new T { gameObject = this };
			components.Add(com);
			return com;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal HashSet<string> sent = new HashSet<string>();

		// Awake once while active; Start once while enabled, after Awake; Update while enabled, after Start.
		internal void Send(string message) {
			bool due = message == "Awake" ? sent.Add(message) : enabled &&
				(message == "Start" ? sent.Contains("Awake") && sent.Add(message) : sent.Contains("Start"));
			if (due) {
				GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
			}
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 up { get { return rotation * new Vector3(0, 1); } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
	}

	public class Material {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Sprite : Object {
		// A named placeholder: there is no art.
		public Sprite(string name) { this.name = name; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	public class ExecuteInEditMode : Attribute { }

	// The host's part of the engine: scenes, frames and input, driven by the example and the tests.
	public static class Engine {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool running;
		internal static string nextScene;

		public static void Load(string scene) {
			objects.ToList().ForEach(Object.Destroy);
			Application.loadedLevelName = scene;
			running = true;
			scenes[scene]();
			running = false;
		}

		// A press lasts the next frame.
		public static void Press(string button, float axis = 0) {
			Input.pressed = button;
			Input.axis = axis;
		}

		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			running = true;
			foreach (string message in new[] { "Awake", "Start", "Update" }) {
				foreach (GameObject o in objects.ToArray()) {
					foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>()) {
						if (o.activeSelf && !o.destroyed) {
							b.Send(message);
						}
					}
				}
			}
			running = false;
			Input.pressed = null;
			if (nextScene != null) {
				string scene = nextScene;
				nextScene = null;
				Load(scene);
			}
		}
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public enum KeyCode {
		Escape
	}

	public static class Input {
		internal static string pressed;
		internal static float axis;

		public static bool GetButtonDown(string button) { return pressed == button; }
		/// <summary>
		/// True only on the frame of a press, like GetButtonDown, unlike Unity, which reports true
		/// while the button is held.
		/// </summary>
		public static bool GetButton(string button) { return pressed == button; }
		public static float GetAxisRaw(string axisName) { return pressed == axisName ? axis : 0; }
		public static bool GetKeyDown(KeyCode key) { return pressed == key.ToString(); }
	}

	public static class Application {
		public static string loadedLevelName;
		public static bool quitCalled;

		// Loads at the end of the frame.
		public static void LoadLevel(string scene) { Engine.nextScene = scene; }
		public static void Quit() { quitCalled = true; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
