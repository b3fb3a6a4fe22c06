// Stands in for the Unity engine: scene objects, their components and the player loop that the
// host (example/) drives frame by frame. Not the engine; only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>Clones the whole hierarchy; references into the original point at the clone's parts.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<object, object> clones = new Dictionary<object, object>();
			GameObject clone = copy(original, clones);
			foreach (KeyValuePair<object, object> pair in clones.Where(p => p.Key is Component)) {
				for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = field.GetValue(pair.Key);
						// Every instance field is copied, private ones too, whereas Unity copies
						// only serialized fields.
						field.SetValue(pair.Value, value != null && clones.ContainsKey(value) ? clones[value] : value);
					}
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		private static GameObject copy(GameObject original, Dictionary<object, object> clones) {
			GameObject clone = new GameObject(original.name);
			clones[original] = clone;
			clones[original.transform] = clone.transform;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.rotation = original.transform.rotation;
			foreach (Component component in original.components) {
				clones[component] = clone.AddComponent(component.GetType());
			}
			foreach (Transform child in original.transform.children) {
				copy(child.gameObject, clones).transform.SetParent(clone.transform);
			}
			return clone;
		}

		/// <summary>The object leaves the scene at the end of the frame, as in the engine.</summary>
		public static void Destroy(Object obj) {
			// Only a GameObject is ever taken out at frame end; a destroyed component stays
			// attached, unlike Unity, which removes it.
			Engine.destroyed.Add(obj);
		}
	}

	public class GameObject : Object {
		public readonly Transform transform;
		public readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform(this);
			Engine.roots.Add(this);
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			foreach (Transform child in transform.children) {
				if (found == null) {
					found = child.gameObject.GetComponentInChildren<T>();
				}
			}
			return found;
		}

		public T GetComponentInParent<T>() {
			T found = GetComponent<T>();
			return found == null && transform.parent != null ? transform.parent.gameObject.GetComponentInParent<T>() : found;
		}

		public static GameObject Find(string name) => Engine.sceneObjects().FirstOrDefault(o => o.name == name);
	}

	/// <summary>Position only follows the parent's position; rotation and scale are the object's own.</summary>
	public class Transform {
		public readonly GameObject gameObject;
		public Transform parent { get; private set; }
		public readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Transform(GameObject gameObject) {
			this.gameObject = gameObject;
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		/// <summary>
		/// A null parent throws here, where Unity makes the object a root. An earlier parent also
		/// keeps this transform among its children.
		/// </summary>
		public void SetParent(Transform parent) {
			Engine.roots.Remove(gameObject);
			this.parent = parent;
			parent.children.Add(this);
		}

		public void Translate(float x, float y, float z) {
			position += rotation * new Vector3(x, y, z);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	/// <summary>The host's side of the engine: scene 0's builder and the player loop.</summary>
	public static class Engine {
		public static readonly List<GameObject> roots = new List<GameObject>();
		public static bool quit;
		internal static readonly List<Object> destroyed = new List<Object>();
		internal static bool reload;
		private static Action buildScene;

		/// <summary>Takes a built object out of the scene, so that it serves as a prefab.</summary>
		public static GameObject MakePrefab(GameObject obj) {
			roots.Remove(obj);
			return obj;
		}

		public static void LoadScene(Action build) {
			buildScene = build;
			roots.Clear();
			destroyed.Clear();
			quit = reload = false;
			build();
		}

		/// <summary>The scene in hierarchy order, so that Find meets the first roots, such as the ground, first.</summary>
		public static IEnumerable<GameObject> sceneObjects() {
			return roots.SelectMany(subtree);
		}

		private static IEnumerable<GameObject> subtree(GameObject obj) {
			return obj.transform.children.SelectMany(child => subtree(child.gameObject)).Prepend(obj);
		}

		private static List<MonoBehaviour> behaviours() {
			return sceneObjects().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		private static void call(MonoBehaviour behaviour, string method) {
			behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
		}

		/// <summary>
		/// Only Start, Update and OnGUI are sent, with OnGUI once a frame. Unity also sends Awake,
		/// OnEnable and LateUpdate, and sends OnGUI once per GUI event.
		/// </summary>
		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			List<MonoBehaviour> starting;
			while ((starting = behaviours().Where(b => !b.started).ToList()).Count > 0) {
				foreach (MonoBehaviour behaviour in starting) {
					behaviour.started = true;
					call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours()) {
				call(behaviour, "Update");
			}
			GUI.drawn.Clear();
			foreach (MonoBehaviour behaviour in behaviours()) {
				call(behaviour, "OnGUI");
			}
			foreach (GameObject obj in destroyed.OfType<GameObject>()) {
				if (obj.transform.parent == null) {
					roots.Remove(obj);
				} else {
					obj.transform.parent.children.Remove(obj.transform);
				}
			}
			destroyed.Clear();
			Input.clear();
			if (reload) {
				LoadScene(buildScene);
			}
		}
	}
}
