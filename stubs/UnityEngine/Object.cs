// Stand-in for Unity (UnityEngine): objects, game objects, components and scripts.
// Written from how the game's scripts call them; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>
		/// Casts to GameObject, so instantiating a component throws, unlike Unity, which copies its
		/// object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) {
			return ((GameObject)original).Clone(null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Clone(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		public static void Destroy(Object obj, float t = 0f) {
			if (obj != null) Engine.ScheduleDestroy(obj, t);
		}
		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Engine.Objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool activeSelf = true;
		internal bool inScene;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene) {
			this.name = name;
			// Every object gets a RectTransform, unlike Unity, which gives UI objects a
			// RectTransform and others a plain Transform.
			_transform = new RectTransform();
			_transform.gameObject = this;
			this.inScene = inScene;
			if (inScene) Engine.Objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public bool activeInHierarchy {
			get { return inScene && !destroyed && activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SetActive(bool value) {
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy && Engine.Live) Engine.ActiveChanged(this, !was);
		}

		/// <summary>
		/// Exact name match only: a path such as Parent/Child finds nothing, unlike Unity.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.Objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here; Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.Objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		// Engine components are on every object, made on first use; scripts only where added.
		public Component GetComponent(Type type) {
			if (type.IsInstanceOfType(_transform)) return _transform;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			if (typeof(MonoBehaviour).IsAssignableFrom(type) || type == typeof(Camera)) return null;
			// Unity returns null for a missing component instead of adding one.
			return AddComponent(type);
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		// Only the components already there.
		public Component[] GetComponents(Type type) {
			// The Transform is kept outside this list, so asking for Component or Transform leaves
			// it out, unlike Unity.
			return components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) {
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type type = assembly.GetType(className);
				if (type != null && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
			}
			Debug.Log("Can't add component '" + className + "': the script class can't be found.");
			return null;
		}
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour script = c as MonoBehaviour;
			if (script != null && Engine.Live && activeInHierarchy) Engine.Enable(script);
			return c;
		}

		// A copy with its components, fields and children (Object.Instantiate).
		internal GameObject Clone(Transform parent) {
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			CopyFields(_transform, copy._transform, typeof(Component));
			copy._transform.children.Clear();
			copy._transform.parent = parent;
			foreach (Component c in components) {
				Component clone = (Component)Activator.CreateInstance(c.GetType());
				// Fields are copied as they are: a reference to the original's own components or
				// children still points at the original, whereas Unity redirects such references
				// to the copies.
				CopyFields(c, clone, c is MonoBehaviour ? typeof(MonoBehaviour) : typeof(Component));
				clone.gameObject = copy;
				if (c is Behaviour) ((Behaviour)clone).enabled = ((Behaviour)c).enabled;
				copy.components.Add(clone);
			}
			foreach (Transform child in _transform.children.ToArray())
				child.gameObject.Clone(copy._transform);
			if (parent == null && Engine.Live && copy.activeInHierarchy) Engine.ActiveChanged(copy, true);
			return copy;
		}

		static void CopyFields(object from, object to, Type stopAt) {
			for (Type t = from.GetType(); t != stopAt && t != null; t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsInitOnly) field.SetValue(to, field.GetValue(from));
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Light light { get { return gameObject.light; } }
		public Collider collider { get { return gameObject.collider; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Engine.Coroutines.Add(coroutine);
			Engine.Step(coroutine);
			return coroutine;
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		/// <summary>
		/// position, localPosition, rotation and eulerAngles are independent fields and parenting
		/// changes none of them; in Unity they derive from one another and the parent.
		/// </summary>
		public Vector3 position;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
			}
		}
		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void Rotate(float x, float y, float z) {
			eulerAngles += new Vector3(x, y, z);
		}
		public Transform FindChild(string name) {
			return children.Find(child => child.gameObject.name == name);
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
		internal int resumeFrame;
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute {
		public SpaceAttribute(float height) { }
	}
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}
}
