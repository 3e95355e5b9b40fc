// A plain stand-in for the Unity engine: the scene's objects, components and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public string name;
		internal bool destroyed;

		internal Object Clone() => (Object)MemberwiseClone();

		public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

		// Copies the hierarchy as a root object; fields that referred inside the original refer to the copy.
		public static GameObject Instantiate(GameObject original) {
			var copies = new Dictionary<Object, Object>();
			GameObject copy = original.Copy(null, copies);
			copy.name = original.name + "(Clone)";
			foreach (Component component in copies.Values.OfType<Component>()) {
				for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(members | BindingFlags.DeclaredOnly)) {
						if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object mapped))
							field.SetValue(component, mapped);
					}
				}
			}
			copy.Changed(false);
			return copy;
		}

		/// <summary>
		/// Takes effect at once and sends no OnDisable or OnDestroy, unlike Unity, which destroys
		/// at the end of the frame after sending them.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject gameObject) {
				gameObject.transform.parent?.children.Remove(gameObject.transform);
				gameObject.Remove();
			} else if (obj is Component component) {
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
		}

		public static T[] FindObjectsOfType<T>() where T : Object
			=> GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			scene.Add(this);
			// Every object gets a RectTransform here, while a new GameObject in Unity gets a plain
			// Transform.
			AddComponent<RectTransform>();
		}

		public Transform transform => (Transform)components[0];

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			Changed(was);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy)
				behaviour.Activate(true);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// A name with slashes is matched whole here, while Unity reads it as a path down the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		/// <summary>
		/// An undefined tag gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		// Sends Awake, OnEnable or OnDisable down the hierarchy when its activity has changed.
		internal void Changed(bool wasActive) {
			if (wasActive == activeInHierarchy)
				return;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) {
				if (!destroyed)
					behaviour.Activate(!wasActive);
			}
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Changed(child.gameObject.activeSelf && wasActive);
		}

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies) {
			var copy = (GameObject)Clone();
			copy.components = new List<Component>();
			scene.Add(copy);
			copies[this] = copy;
			foreach (Component component in components) {
				var clone = (Component)component.Clone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour)
					behaviour.awoken = false;
				copy.components.Add(clone);
				copies[component] = clone;
			}
			copy.transform.parent = parent;
			copy.transform.children = new List<Transform>();
			parent?.children.Add(copy.transform);
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform, copies);
			return copy;
		}

		internal void Remove() {
			destroyed = true;
			scene.Remove(this);
			components.ForEach(c => c.destroyed = true);
			foreach (Transform child in transform.children)
				child.gameObject.Remove();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;

		internal void Activate(bool active) {
			if (active && !awoken) {
				awoken = true;
				Send("Awake");
			}
			Send(active ? "OnEnable" : "OnDisable");
		}

		void Send(string message) => GetType().GetMethod(message, members)?.Invoke(this, null);

		// Runs the routine to its end at once; an exception is printed, as the console shows it.
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) {
			try {
				Run(routine);
			} catch (Exception e) {
				Console.Error.WriteLine(e);
			}
			return new Coroutine();
		}

		static void Run(System.Collections.IEnumerator routine) {
			while (routine.MoveNext()) {
				if (routine.Current is System.Collections.IEnumerator nested)
					Run(nested);
			}
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; internal set; }
		public Vector3 localScale;
		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform parent) {
			bool was = gameObject.activeInHierarchy;
			this.parent?.children.Remove(this);
			this.parent = parent;
			parent?.children.Add(this);
			gameObject.Changed(was);
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}
}
