// Stand-in for Unity (UnityEngine): values, screen, cursor, preferences, resources, physics, camera, audio,
// animation and GUI, with just the members that the game calls. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Resolution { public int width, height; }

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Clamp01(float f) { return Math.Max(0f, Math.Min(1f, f)); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int seed { set { rng = new System.Random(value); } }
		public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }
	}

	public static class Screen
	{
		static Resolution current = new Resolution { width = 1280, height = 720 };
		static bool full, cursorShown = true;
		// the stand-in's display
		public static Resolution[] resolutions
		{
			get { return new[] { 800, 600, 1024, 768, 1280, 720, 1366, 768, 1600, 900, 1600, 1200, 1920, 1080, 2560, 1440 }.Chunk(2).Select(p => new Resolution { width = p[0], height = p[1] }).ToArray(); }
		}
		public static int width { get { return current.width; } }
		public static int height { get { return current.height; } }
		public static bool fullScreen { get { return full; } }
		public static bool showCursor
		{
			get { return cursorShown; }
			set { cursorShown = value; Player.Print("cursor " + (value ? "shown" : "hidden")); }
		}
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			current = new Resolution { width = width, height = height };
			full = fullscreen;
			Player.Print("screen " + width + "x" + height + (fullscreen ? " fullscreen" : " window"));
		}
	}

	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			Player.Print("cursor " + (texture ? texture.name : "default"));
		}
	}

	public static class PlayerPrefs
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		static string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "AntiqueShop", "prefs");
		static Dictionary<string, object> prefs;

		// Where the preferences are kept between runs: the host's setting, not Unity's API.
		public static string Path { get { return path; } set { path = value; prefs = null; } }

		static Dictionary<string, object> All
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')))
						prefs[p[1]] = p[0] == "i" ? int.Parse(p[2], Inv) : p[0] == "f" ? (object)float.Parse(p[2], Inv) : p[2];
				return prefs;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
			File.WriteAllLines(path, All.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, Inv)));
		}

		static T Get<T>(string key, T defaultValue) { object v; return All.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { All[key] = value; }
		public static void SetFloat(string key, float value) { All[key] = value; }
		public static void SetString(string key, string value) { All[key] = value; }
		public static void DeleteAll() { All.Clear(); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// The host puts an asset under a path, as a project's Resources folder holds it (not Unity's API).
		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject) ((GameObject)asset).MakeAsset();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// What the host put there (null for nothing or another type), else a blank placeholder of the asked type, since the art is missing.
		public static Object Load(string path, Type type)
		{
			Object found;
			if (assets.TryGetValue(path, out found)) return type.IsInstanceOfType(found) ? found : null;
			if (type == typeof(Object)) return null;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(AudioClip)) return AudioClip.Create(name, 44100, 1, 44100, false);
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			return blank;
		}
	}

	public struct RaycastHit2D { public Collider2D collider; }

	public static class Physics2D
	{
		// The enabled collider (a unit box around its object) at the point, the nearest centre first.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float best = 1f;
			foreach (Collider2D c in Object.FindObjectsOfType(typeof(Collider2D)))
			{
				Vector3 p = c.transform.position;
				float dx = Math.Abs(origin.x - p.x), dy = Math.Abs(origin.y - p.y);
				if (c.enabled && dx <= 0.5f && dy <= 0.5f && dx + dy <= best) { hit.collider = c; best = dx + dy; }
			}
			return hit;
		}
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }

	public class Camera : Behaviour
	{
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				GameObject go = Player.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>());
				return go ? go.GetComponent<Camera>() : null;
			}
		}

		// an orthographic view ten units high
		float Unit { get { return Screen.height / 10f; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3((p.x - Screen.width / 2f) / Unit, (p.y - Screen.height / 2f) / Unit, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 d = w - transform.position;
			return new Vector3(d.x * Unit + Screen.width / 2f, d.y * Unit + Screen.height / 2f, d.z);
		}
	}

	public class AudioClip : Object
	{
		internal float[] data;
		internal int frequency;
		public float length { get { return data.Length / (float)frequency; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, data = new float[lengthSamples], frequency = frequency };
		}
		public bool SetData(float[] data, int offsetSamples)
		{
			Array.Copy(data, 0, this.data, offsetSamples, Math.Min(data.Length, this.data.Length - offsetSamples));
			return true;
		}
	}

	public static class AudioListener
	{
		static float level = 1f;
		public static float volume
		{
			get { return level; }
			set { if (value != level) Player.Print("volume " + Player.Num(value)); level = value; }
		}
	}

	// Plays its clip for the clip's length in game time.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		bool playing;
		float start;

		public bool isPlaying { get { return playing && clip && (loop || Time.time - start < clip.length); } }

		public void Play()
		{
			playing = true;
			start = Time.time;
			Player.Print("audio play " + (clip ? clip.name : "nothing"));
		}

		public void Stop()
		{
			if (isPlaying) Player.Print("audio stop " + clip.name);
			playing = false;
		}

		public void GetOutputData(float[] samples, int channel)
		{
			int pos = isPlaying ? (int)((Time.time - start) * clip.frequency) : 0;
			for (int i = 0; i < samples.Length; i++)
				samples[i] = isPlaying ? clip.data[(pos + i) % clip.data.Length] * volume : 0f;
		}
	}

	// Records its parameters; no clips run.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		void Set(string param, object value, string shown)
		{
			values[param] = value;
			Player.Print("anim " + name + " " + param + " " + shown);
		}
		public void SetTrigger(string param) { Set(param, true, "trigger"); }
		public void SetBool(string param, bool value) { Set(param, value, value ? "true" : "false"); }
		public void SetInteger(string param, int value) { Set(param, value, value.ToString()); }
		public void SetFloat(string param, float value) { Set(param, value, Player.Num(value)); }
		public int GetInteger(string param) { object v; return values.TryGetValue(param, out v) ? (int)v : 0; }
		public void Play(string stateName) { Player.Print("anim " + name + " play " + stateName); }
	}

	public class GUISkin : Object { }

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color;

		// Follows the mouse while the button is held over it.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Vector2 m = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (Input.GetMouseButton(0) && position.Contains(m))
				value = leftValue + (rightValue - leftValue) * Mathf.Clamp01((m.x - position.x) / position.width);
			return value;
		}

		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class Sprite : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
		// no pixels are kept: nothing is drawn
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}
	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}
}
