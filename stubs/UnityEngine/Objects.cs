// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): only what the game's scripts and the plugin stand-ins call. The frame loop is Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;
		public virtual string name { get => _name; set => _name = value; }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static void Destroy(Object obj, float t = 0) => Host.destroys.Add((obj, Time.time + t));
		public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).transform.root.gameObject.keep = true;
		public static Object FindObjectOfType(Type type) => Host.Live().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Transform t = original as Transform ?? ((GameObject)original).transform;
			GameObject copy = Clone(t.gameObject, null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.WakeTree(copy);
			return original is Transform ? copy.transform : copy;
		}

		public static Object Instantiate(Object original)
		{
			Transform t = original as Transform ?? ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		static GameObject Clone(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			Transform from = source.transform, to = copy.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			to.SetParent(parent, false);
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				// A shallow memberwise copy: references held by the copied components still point
				// at the original's objects, where Unity remaps references inside the cloned
				// hierarchy to the copies.
				Component k = (Component)c.MemberwiseClone();
				if (k is MonoBehaviour m)
					m.awoken = m.started = false;
				copy.Attach(k);
			}
			foreach (Transform child in from.children)
				Clone(child.gameObject, to);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, prefab, active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Host.all.Add(this);
			transform = new Transform();
			Attach(transform);
			foreach (Type t in components)
				AddComponent(t);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			// Only Awake is sent on activation; unlike Unity, no OnEnable or OnDisable message is
			// ever sent, neither here nor when a Behaviour's enabled field changes.
			if (!was && activeInHierarchy)
				Host.WakeTree(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Host.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public void SendMessage(string methodName, object value = null)
		{
			if (!Host.Send(this, methodName, value))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/');
			foreach (GameObject g in Host.Live().Where(g => g.name == (slash < 0 ? name : name.Substring(0, slash))))
			{
				Transform t = slash < 0 ? g.transform : g.transform.Find(name.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Camera camera => GetComponent<Camera>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);
		public void StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine);

		public void StartCoroutine(string methodName, object value = null)
		{
			if (Host.Call(this, methodName, value, out object routine) && routine is IEnumerator body)
				StartCoroutine(body);
		}

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.Invocation { owner = this, name = methodName, at = Time.time + time, repeat = repeatRate });
		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent => _parent;
		public Transform root => _parent == null ? this : _parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 position
		{
			// Parent scale is ignored here, so localScale never affects world position, unlike
			// Unity, where a child's world position includes its parents' scale.
			get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
			set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
		}

		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) == null)
					return null;
			return t;
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : rotation * translation;
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	public enum Space { World, Self }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class HideInInspector : Attribute { }
}
