// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// behaviours and transforms, with only the members the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal static int lastId;
		private string objectName;
		internal bool destroyed;
		internal int id = ++lastId;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As on the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals compares references only, so a destroyed object is not Equals to null here even
		/// though == says it is; Unity's Equals follows the same null rule as ==.
		/// </summary>
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.keep = true;
		}
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone(original, position, rotation);
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal bool active = true, keep;
		internal readonly List<Component> components = new List<Component>();
		private readonly Transform trans;

		public GameObject(string name) {
			this.name = name;
			trans = new Transform();
			trans.gameObject = this;
			components.Add(trans);
			Engine.roots.Add(this);
		}

		public Transform transform { get { return trans; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, was);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T[] GetComponents<T>() where T : class {
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : class {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : class {
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, List<T> found) where T : class {
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T t) found.Add(t);
			foreach (Transform child in go.trans.children.ToArray()) Collect(child.gameObject, found);
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, true); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, true); }

		/// <summary>Active objects only, as on the engine.</summary>
		public static GameObject Find(string name) {
			foreach (GameObject root in Engine.roots.ToArray()) {
				GameObject found = Find(root, name);
				if (found != null) return found;
			}
			return null;
		}

		private static GameObject Find(GameObject go, string name) {
			if (!go.active) return null;
			if (go.name == name) return go;
			foreach (Transform child in go.trans.children) {
				GameObject found = Find(child.gameObject, name);
				if (found != null) return found;
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

		internal Component CloneFor(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.id = ++lastId;
			if (c is MonoBehaviour mb) mb.awoken = mb.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		private bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartCoroutine(this, methodName, value, true); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
	}

	public enum Space { World, Self }

	/// <summary>
	/// Position is the parent's position plus localPosition; rotation and scale do not carry to
	/// children. eulerAngles are kept in [0, 360).
	/// </summary>
	public class Transform : Component, IEnumerable {
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3 angles;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles {
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		private static float Wrap(float a) {
			a %= 360f;
			return a < 0 ? a + 360f : a;
		}

		/// <summary>Keeps the world position, as the engine does.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				bool was = gameObject.activeInHierarchy;
				if (parentTransform != null) parentTransform.children.Remove(this);
				else Engine.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				else Engine.roots.Add(gameObject);
				position = world;
				Engine.ActiveChanged(gameObject, was);
			}
		}

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A direct child by name, active or not.</summary>
		public Transform FindChild(string childName) {
			foreach (Transform child in children) if (child.name == childName) return child;
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void Translate(Vector3 translation) { localPosition = localPosition + translation; }
		/// <summary>
		/// relativeTo is ignored: every Translate adds the vector to localPosition unrotated, where
		/// Unity's default Space.Self moves along the object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation, Space relativeTo) { Translate(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(float x, float y, float z) { eulerAngles = angles + new Vector3(x, y, z); }
		/// <summary>
		/// Adds axis × angle to the Euler angles instead of composing a rotation about the axis as
		/// Unity does, so the two agree only in simple cases such as turning about z alone.
		/// </summary>
		public void Rotate(Vector3 axis, float angle) { eulerAngles = angles + axis * angle; }
	}
}
