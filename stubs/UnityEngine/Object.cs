// Stand-in for Unity (UnityEngine): objects, components and their lifecycle, written from the game's calls
// and Unity's documented behaviour. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string objName;
		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (!a || !b) ? (!a && !b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Player.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyImmediate(Object obj) { if (obj) obj.Kill(); }
		public static void DontDestroyOnLoad(Object obj) { if (obj is GameObject) ((GameObject)obj).kept = true; }
		internal virtual void Kill() { destroyed = true; }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Player.objects)
				if (go.activeInHierarchy) found.AddRange(go.components.FindAll(c => type.IsInstanceOfType(c)));
			return found.ToArray();
		}

		// Copies the object tree with its components and their field values; references inside the tree point at the copies.
		public static Object Instantiate(Object original)
		{
			bool was = Player.building;
			Player.building = true;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone((GameObject)original, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			Player.building = was;
			Player.Sync(copy);
			return copy;
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(parent ? src.name : src.name + "(Clone)");
			go.tag = src.tag;
			go.self = src.self;
			go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			foreach (Component c in src.components)
				map[c] = c is Transform ? go.transform : go.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform t in src.transform.children)
				Clone(t.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object v = f.GetValue(from);
				Array arr = v as Array;
				if (arr != null && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
				{
					arr = (Array)arr.Clone();
					for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
					v = arr;
				}
				f.SetValue(to, Remap(v, map));
			}
			if (from is Behaviour) ((Behaviour)to).on = ((Behaviour)from).on;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			return !ReferenceEquals(o, null) && map.ContainsKey(o) ? map[o] : v;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool self = true, kept, asset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Player.objects.Add(this);
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !destroyed && (transform.parent ? transform.parent.gameObject.activeInHierarchy : !asset); } }

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			if (!Player.building) Player.Print("active " + name + " " + (value ? "true" : "false"));
			Player.Sync(this);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type));
			Player.Sync(this);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component { return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray(); }

		public static GameObject Find(string name)
		{
			return Player.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Player.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		bool Deliver(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) received |= ((MonoBehaviour)c).Call(methodName, value);
			return received;
		}

		static void Check(bool received, string methodName, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Check(Deliver(methodName, value), methodName, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = transform; t; t = t.parent)
				received |= t.gameObject.Deliver(methodName, value);
			Check(received, methodName, options);
		}

		internal void MakeAsset()
		{
			asset = true;
			Player.objects.Remove(this);
			foreach (Transform t in transform.children) t.gameObject.MakeAsset();
		}

		internal override void Kill()
		{
			foreach (Transform t in transform.children.ToArray()) t.gameObject.Kill();
			self = false;
			Player.Sync(this);
			base.Kill();
			foreach (Component c in components) c.destroyed = true;
			transform.parent = null;
			Player.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(methodName, value, options); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 world = position;
				if (up) up.children.Remove(this);
				up = value;
				if (up) up.children.Add(this);
				position = world;
				Player.Sync(gameObject);
			}
		}

		public Vector3 position
		{
			get { return up ? up.position + localPosition : localPosition; }
			set { localPosition = up ? value - up.position : value; }
		}

		public void Translate(Vector3 translation) { localPosition = localPosition + translation; }
		public Transform Find(string name) { return children.Find(t => t.name == name); }
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled
		{
			get { return on; }
			set { if (on != value) { on = value; Player.Sync(gameObject); } }
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal float resumeAt;
		internal int lastFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines = new List<Coroutine>();
		internal bool awoken, live, started;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine };
			routines.Add(c);
			Resume(c);
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in routines.FindAll(c => c.routine == routine)) c.done = true;
			routines.RemoveAll(c => c.routine == routine);
		}

		internal void Resume(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			if (!c.routine.MoveNext())
			{
				c.done = true;
				routines.Remove(c);
				return;
			}
			object y = c.routine.Current;
			c.resumeAt = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0f;
		}

		internal bool Ready(Coroutine c)
		{
			return !c.done && c.lastFrame < Time.frameCount && Time.time >= c.resumeAt;
		}

		// Calls a message method of the script by name; a method that returns IEnumerator runs as a coroutine.
		internal bool Call(string name, object arg = null)
		{
			Type type = GetType();
			MethodInfo m;
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = Array.Find(t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly), x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return false;
			object result = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new object[] { arg } : null, null);
			if (result is IEnumerator) StartCoroutine((IEnumerator)result);
			return true;
		}
	}
}
