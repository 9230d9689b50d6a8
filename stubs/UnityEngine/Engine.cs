// Stand-in for the Unity engine's player loop: the small static class the host and the tests drive
// frames, input and the scene through. Not a Unity API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<Action> input = new List<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Where Debug.Log and the stand-ins print; exceptions thrown by scripts are logged here and kept in Errors, as Unity logs them and goes on.</summary>
		public static TextWriter Log = Console.Out;
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Lines drawn through Gizmos: from, to, colour.</summary>
		public static readonly List<Tuple<Vector3, Vector3, Color>> GizmoLines = new List<Tuple<Vector3, Vector3, Color>>();
		public const float DeltaTime = 1f / 60f;
		public static int Frames { get; private set; }

		/// <summary>The newest active object of the scene with that name, or a clone of it ("Name(Clone)").</summary>
		public static GameObject Find(string name)
		{
			return objects.FindLast(g => (g.name == name || g.name == name + "(Clone)") && g.inScene && g.activeInHierarchy);
		}

		/// <summary>A GameObject kept out of the scene: no life cycle, not found by tag; Instantiate copies it in.</summary>
		public static GameObject Prefab(string name)
		{
			var g = new GameObject(name);
			g.prefab = true;
			return g;
		}

		/// <summary>What Resources.Load(name) returns.</summary>
		public static void AddResource(string name, Object asset) { resources[name] = asset; }

		/// <summary>Mouse down then up on the object, delivered in the next frame after the Starts.</summary>
		public static void Click(GameObject target)
		{
			Queue(() => { Send(target, "OnMouseDown", null, false); Send(target, "OnMouseUp", null, false); });
		}

		/// <summary>The key is down (and held) during the next frame.</summary>
		public static void PressKey(KeyCode key) { Queue(() => keysDown.Add(key)); }

		/// <summary>Any other input (a UI button's wired method), delivered in the next frame.</summary>
		public static void Queue(Action action) { input.Add(action); }

		public static void Seed(int seed) { Random.state = new System.Random(seed); }

		/// <summary>Starts PlayerPrefs afresh, from the file when one is given (Save writes it back).</summary>
		public static void UsePrefs(string path) { PlayerPrefs.Load(path); }

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / DeltaTime); i++) Frame();
		}

		/// <summary>One frame: pending Starts (in creation order), input, Update, physics, then the Destroys.</summary>
		public static void Frame()
		{
			bool started;
			do
			{
				started = false;
				foreach (var c in components.ToArray())
					if (!c.started && Live(c))
					{
						c.started = true;
						started = true;
						Call(c, "Start", null, false);
					}
			} while (started);
			var pending = input.ToArray();
			input.Clear();
			foreach (var action in pending) Try(action);
			foreach (var c in components.ToArray())
				if (c.started && Live(c)) Call(c, "Update", null, false);
			Physics2D.Step(DeltaTime);
			var doomed = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (var o in doomed) Remove(o);
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
			keysDown.Clear();
			Frames++;
		}

		/// <summary>Empties the scene, prefabs and resources.</summary>
		public static void Clear()
		{
			foreach (var g in objects) g.destroyed = true;
			foreach (var c in components) c.destroyed = true;
			objects.Clear();
			components.Clear();
			destroyQueue.Clear();
			input.Clear();
			keysDown.Clear();
			resources.Clear();
			Errors.Clear();
			GizmoLines.Clear();
			Physics2D.Reset();
			Frames = 0;
		}

		static bool Live(Component c)
		{
			return c is MonoBehaviour && c.awoken && !c.destroyed && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy && c.gameObject.inScene;
		}

		static void Remove(Object o)
		{
			var g = o as GameObject;
			if (g == null)
			{
				var c = o as Component;
				if (c == null || c is Transform) return;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			MarkDestroyed(g);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.components) c.destroyed = true;
			foreach (var child in g.transform.children) MarkDestroyed(child.gameObject);
		}

		/// <summary>Awake for every not yet awoken script of an active object of the scene, children included.</summary>
		internal static void Awake(GameObject g)
		{
			if (!g.inScene || !g.activeInHierarchy) return;
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour && !c.awoken)
				{
					c.awoken = true;
					Call(c, "Awake", null, false);
				}
			foreach (var child in g.transform.children.ToArray()) Awake(child.gameObject);
		}

		/// <summary>
		/// Copies the whole hierarchy with every component's field values, re-points references that lead
		/// inside the copied hierarchy to the copies, names the copy "Name(Clone)", and returns the copy of
		/// what was given (a component argument gives that component of the copy).
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.prefab = false;
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) Repoint((Component)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			Awake(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			// Kept out of the scene while it is copied, so nothing awakes before its references are re-pointed.
			var g = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf, prefab = map.Count == 0 };
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (var c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)c.MemberwiseCopy();
				copy.awoken = copy.started = false;
				g.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform.children)
			{
				var childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParent(g.transform);
				childCopy.transform.localPosition = child.localPosition;
			}
			return g;
		}

		static void Repoint(Component copy, Dictionary<Object, Object> map)
		{
			for (var t = copy.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var value = f.GetValue(copy);
					if (value is Object && map.ContainsKey((Object)value)) f.SetValue(copy, map[(Object)value]);
					var array = value as Array;
					if (array == null || !typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())) continue;
					var mapped = Array.CreateInstance(f.FieldType.GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++)
					{
						var item = array.GetValue(i) as Object;
						mapped.SetValue(item != null && map.ContainsKey(item) ? map[item] : item, i);
					}
					f.SetValue(copy, mapped);
				}
		}

		/// <summary>SendMessage: the named method (public or not) on every script of an active object.</summary>
		internal static void Send(GameObject g, string method, object value, bool hasValue)
		{
			if (g == null || !g.activeInHierarchy) return;
			bool received = false;
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= Call(c, method, value, hasValue);
			if (!received && method.StartsWith("On") == false) Error("SendMessage " + method + " has no receiver!");
		}

		/// <summary>Calls a message method found by name; an exception is logged and kept, and the frame goes on.</summary>
		static bool Call(Component c, string name, object value, bool hasValue)
		{
			var m = FindMethod(c.GetType(), name, hasValue);
			if (m == null) return false;
			var args = m.GetParameters().Length == 1 ? new[] { value } : null;
			Try(() => m.Invoke(c, args));
			return true;
		}

		static MethodInfo FindMethod(Type type, string name, bool hasValue)
		{
			string key = type.FullName + "." + name + hasValue;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= (hasValue ? 1 : 0) && (found == null || m.GetParameters().Length == 1))
						found = m;
			return methods[key] = found;
		}

		static void Try(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Error(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}

		static void Error(string message)
		{
			Errors.Add(message);
			Log.WriteLine(message);
		}
	}
}
