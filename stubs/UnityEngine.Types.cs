// Stand-in for the rest of the Unity engine's types that the scripts call (UnityEngine,
// UnityEngine.UI, UnityEngine.SceneManagement): the math, the saved PlayerPrefs, input, time, and
// plain components. Nothing is rendered or heard: what a player would see or hear happen prints a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : default;

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
		public static Vector3 operator /(Vector3 a, float k) => new Vector3(a.x / k, a.y / k, a.z / k);
	}

	// Euler angles as Unity applies them: z, then x, then y.
	public struct Quaternion
	{
		System.Numerics.Quaternion q;

		Quaternion(System.Numerics.Quaternion q) { this.q = q; }

		public static Quaternion identity => new Quaternion(System.Numerics.Quaternion.Identity);
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Inverse(Quaternion r) => new Quaternion(System.Numerics.Quaternion.Inverse(r.q));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);

		public static Vector3 operator *(Quaternion r, Vector3 v)
		{
			var t = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), r.q);
			return new Vector3(t.X, t.Y, t.Z);
		}

		public Vector3 eulerAngles
		{
			get
			{
				float x = q.X, y = q.Y, z = q.Z, w = q.W;
				double ex = Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1));
				double ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				double ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians) => (float)((radians * Mathf.Rad2Deg % 360 + 360) % 360);
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)Math.PI / 180, Rad2Deg = 180 / (float)Math.PI;
		public static float Abs(float f) => Math.Abs(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

		public static float LerpAngle(float a, float b, float t)
		{
			float delta = ((b - a) % 360 + 360) % 360;
			return Lerp(a, a + (delta > 180 ? delta - 360 : delta), t);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static Vector3 onUnitSphere
		{
			get
			{
				double z = random.NextDouble() * 2 - 1, a = random.NextDouble() * 2 * Math.PI, s = Math.Sqrt(1 - z * z);
				return new Vector3((float)(s * Math.Cos(a)), (float)(s * Math.Sin(a)), (float)z);
			}
		}
	}

	// Kept in the file PlayerPrefs.txt of the working folder, written at every change.
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs => prefs ??= File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		static void Set(string key, IFormattable value)
		{
			Prefs[key] = value.ToString(null, CultureInfo.InvariantCulture);
			Save();
		}

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key) => Prefs.TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		public static void Save() => File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "\t" + p.Value));
	}

	/// <summary>
	/// Only Escape exists here, where Unity's KeyCode names every key.
	/// </summary>
	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// A fixed 0.02 s per frame times timeScale, where Unity measures each frame's real
		/// duration.
		/// </summary>
		public static float deltaTime => Engine.Step * timeScale;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) => Engine.LoadAtEndOfFrame(name, 1);
		public static void OpenURL(string url) => Console.WriteLine("opens page " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine("log: " + message);
	}

	public static class Resources
	{
		/// <summary>
		/// Does nothing here; Unity unloads assets no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class Material : Object { }

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];

		public Vector3[] vertices
		{
			get => (Vector3[])verts.Clone();
			set => verts = (Vector3[])value.Clone();
		}

		/// <summary>
		/// Neither recalculation does anything here, unlike Unity's, which rebuild the normals and
		/// bounds from the vertices.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.Live.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}

	public class AudioSource : Behaviour
	{
		public void Play() => Console.WriteLine("sound " + name + " plays");
		public void Stop() => Console.WriteLine("sound " + name + " stops");
	}

	public class Animation : Behaviour
	{
		public void Play() => Console.WriteLine("animation " + name + " plays");
		public void Stop() => Console.WriteLine("animation " + name + " stops");
	}

	public class Animator : Behaviour { }

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class HideInInspectorAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadAsync(sceneName);
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}

	// onClick is what the scene wires the button to; the host presses it.
	public class Button : Behaviour
	{
		public bool interactable = true;
		/// <summary>
		/// A plain Action here, where Unity's onClick is a ButtonClickedEvent that takes listeners.
		/// </summary>
		public Action onClick;
	}
}
