// Stand-in for Unity (UnityEngine): the player loop, time, input, levels and log, and Player, the host's driver
// (not part of Unity's API) that steps frames and presses keys and buttons. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static float scale = 1f;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale
		{
			get { return scale; }
			set { if (scale != value) Player.Print("timescale " + Player.Num(value)); scale = value; }
		}
	}

	public enum KeyCode { None, Escape = 27 }

	public static class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static bool button, buttonDown, buttonUp;
		public static string inputString { get; internal set; } = "";
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && buttonDown; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && buttonUp; }
	}

	public static class Application
	{
		internal static string next;
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { next = name; }
		public static void Quit() { Player.Print("quit"); Player.Quitted = true; PlayerPrefs.Save(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Player.Print("log " + message); }
	}

	public static class Player
	{
		public const float FrameTime = 0.05f;
		static readonly Vector3 Away = new Vector3(-1, -1, 0);
		// The host builds a level's objects here, as Unity loads a scene.
		public static Action<string> Build;
		public static readonly List<string> Log = new List<string>();
		public static bool Quitted { get; internal set; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static bool building;
		static GameObject hovered, pressed;

		public static void Print(string what)
		{
			Log.Add(what);
			Console.WriteLine("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] " + what);
		}

		internal static string Num(float v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go && !go.transform.parent) go.Kill();
			doomed.Clear();
			Log.Clear();
			Time.time = 0;
			Time.scale = 1;
			Application.next = null;
			Quitted = false;
			Input.button = false;
			hovered = pressed = null;
		}

		// Unity's level load: every root object not kept is destroyed, then the host builds the level and its scripts wake.
		public static void Load(string level)
		{
			Application.next = null;
			foreach (GameObject go in objects.ToArray()) if (go && !go.transform.parent && !go.kept) go.Kill();
			Application.loadedLevelName = level;
			Print("level " + level);
			Spawn(() => Build(level));
		}

		// Makes objects as a level holds them: their scripts wake once all are made.
		public static void Spawn(Action build)
		{
			int first = objects.Count;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first)) if (!go.transform.parent) Sync(go);
		}

		// Awake, OnEnable and OnDisable as the object's activity and the scripts' enabled flags change.
		internal static void Sync(GameObject go)
		{
			if (building || go.asset) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (ReferenceEquals(m, null)) continue;
				if (active && !m.awoken) { m.awoken = true; Safely(() => m.Call("Awake")); }
				bool live = active && m.on;
				if (live != m.live) { m.live = live; Safely(() => m.Call(live ? "OnEnable" : "OnDisable")); }
				if (!active) m.routines.Clear();
			}
			foreach (Transform t in go.transform.children.ToArray()) Sync(t.gameObject);
		}

		public static void Step()
		{
			Time.frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Safely(Mouse);
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour m in scripts) if (m.live && !m.started) { m.started = true; Safely(() => m.Call("Start")); }
			foreach (MonoBehaviour m in scripts) if (m.live) Safely(() => m.Call("Update"));
			foreach (MonoBehaviour m in Scripts())
				foreach (Coroutine c in m.routines.ToArray())
					if (m.gameObject.activeInHierarchy && m.Ready(c)) Safely(() => m.Resume(c), () => { c.done = true; m.routines.Remove(c); });
			foreach (MonoBehaviour m in Scripts()) if (m.live) Safely(() => m.Call("OnGUI"));
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time) { doomed.Remove(d); if (d.Key) d.Key.Kill(); }
			if (Application.next != null) Load(Application.next);
			Input.down.Clear();
			Input.up.Clear();
			Input.buttonDown = Input.buttonUp = false;
			Input.inputString = "";
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		// As in Unity, an exception in a script is logged and the frame goes on.
		static void Safely(Action a, Action failed = null)
		{
			try { a(); }
			catch (Exception e)
			{
				Print("log " + e.GetType().Name + ": " + e.Message);
				Console.Error.WriteLine(e);
				if (failed != null) failed();
			}
		}

		static void Mouse()
		{
			Camera cam = Camera.main;
			Collider2D hit = cam ? Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider : null;
			GameObject over = hit ? hit.gameObject : null;
			if (over != hovered)
			{
				if (hovered) hovered.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
				hovered = over;
				if (over) over.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
			}
			if (over) over.SendMessage("OnMouseOver", null, SendMessageOptions.DontRequireReceiver);
			if (Input.buttonDown && over) { pressed = over; over.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver); }
			if (Input.buttonUp && pressed)
			{
				GameObject p = pressed;
				pressed = null;
				if (p.activeInHierarchy) p.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static void Wait(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Step();
		}

		public static void MouseAt(Vector3 screenPoint) { Input.mousePosition = screenPoint; }

		public static void Button(bool down)
		{
			Input.button = down;
			if (down) Input.buttonDown = true;
			else Input.buttonUp = true;
		}

		// Mouse over the named object (the Nth with an enabled collider first), button down, up, away; false when nothing there is clickable.
		public static bool Click(string name, int n = 1)
		{
			GameObject go = objects.Where(o => o.name == name && o.activeInHierarchy).OrderBy(o => !Clickable(o)).Skip(n - 1).FirstOrDefault();
			bool clickable = go && Clickable(go);
			MouseAt(go && Camera.main ? Camera.main.WorldToScreenPoint(go.transform.position) : Away);
			Step();
			Button(true);
			Step();
			Button(false);
			Step();
			MouseAt(Away);
			Step();
			return clickable;
		}

		static bool Clickable(GameObject go)
		{
			Collider2D c = go.GetComponent<Collider2D>();
			return c && c.enabled;
		}

		public static void Key(KeyCode key)
		{
			Input.down.Add(key);
			Step();
			Input.up.Add(key);
			Step();
		}

		public static void Type(string text)
		{
			foreach (char ch in text)
			{
				Input.inputString = ch.ToString();
				Step();
			}
		}
	}
}
