// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		/// <summary>A destroyed object tests false and equals null, as in Unity.</summary>
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Copies a prefab or object with its whole hierarchy; see Engine.Clone.</summary>
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
		/// <summary>Done at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

		internal Object MemberwiseCopy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool activeSelf = true;
		internal bool prefab;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>Old Unity name: active in the hierarchy; setting it is SetActive.</summary>
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		internal bool inScene { get { return !destroyed && !(transform.root.gameObject.prefab); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Engine.Awake(this);
		}

		public GameObject gameObject { get { return this; } }

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T));
			Attach(c);
			Engine.Awake(this);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			var all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		/// <summary>Depth first, self first, active objects only.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> found)
		{
			if (!g.activeInHierarchy) return;
			foreach (var c in g.components)
				if (c is T && !c.destroyed) found.Add((T)(object)c);
			foreach (var child in g.transform.children) Collect(child.gameObject, found);
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			var all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Active objects of the scene only; prefabs are never found.</summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, and FindGameObjectWithTag gives
			// null, unlike Unity, which throws for an undefined tag.
			return Engine.objects.FindAll(g => g.tag == tag && g.inScene && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>2D transform: world position is the parent's position plus localPosition; rotation is about z.</summary>
	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			// Only the parents' positions are added, so a parent's rotation and scale do not move
			// or stretch the child, unlike in Unity; for example, a child at localPosition (1, 0)
			// under a parent at (2, 3) rotated 90 degrees sits at (3, 3) here.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : Quaternion.Euler(0, 0, _parent.rotation.eulerAngles.z + localRotation.eulerAngles.z); }
			set { localRotation = Quaternion.Euler(0, 0, value.eulerAngles.z - (_parent == null ? 0 : _parent.rotation.eulerAngles.z)); }
		}

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		internal Transform root { get { return _parent == null ? this : _parent.root; } }

		/// <summary>Keeps the world position and rotation, as Unity does by default.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			Quaternion worldRotation = rotation;
			if (_parent != null) _parent.children.Remove(this);
			_parent = newParent;
			if (newParent != null) newParent.children.Add(this);
			position = world;
			rotation = worldRotation;
			Engine.Awake(gameObject);
		}

		/// <summary>Direct child by name.</summary>
		public Transform FindChild(string name)
		{
			return children.Find(c => c.name == name);
		}

		public void Rotate(Vector3 axis, float angle) { Rotate(axis * angle); }
		public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
		/// <summary>
		/// Only the z angle is added, so x and y turns are dropped, while Unity rotates in all
		/// three axes.
		/// </summary>
		public void Rotate(float x, float y, float z) { localRotation = Quaternion.Euler(0, 0, localRotation.eulerAngles.z + z); }
	}
}
