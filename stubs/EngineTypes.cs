// Stand-in for the Unity engine: math, time, logging, saved preferences, animation, audio,
// particles, camera, screen, input, meshes and the inspector attributes that the scripts use.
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
		public static Vector2 down { get { return new Vector2(0, -1); } }
		public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return "(" + x.ToString("0.00", CultureInfo.InvariantCulture) + ", " + y.ToString("0.00", CultureInfo.InvariantCulture) + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
		/// <summary>
		/// Prints only x and y, dropping z, unlike Unity's Vector3.ToString, which shows all three
		/// components.
		/// </summary>
		public override string ToString() { return ((Vector2)this).ToString(); }
	}

	// Only turns about z, as the 2D scripts do; z holds that angle in degrees.
	public struct Quaternion
	{
		internal float z;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { z = z }; }
		public Vector3 eulerAngles { get { return new Vector3(0, 0, Mathf.Repeat(z, 360)); } }
		public static Vector3 operator *(Quaternion q, Vector3 p)
		{
			double a = q.z * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
			return new Vector3((float)(p.x * c - p.y * s), (float)(p.x * s + p.y * c), p.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1, 0, 0); } }
	}

	public static class Mathf
	{
		public const float Epsilon = float.Epsilon;
		public const float Deg2Rad = (float)(Math.PI / 180);
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		// + 0 turns -0 into 0, which the engine's runtime prints as "0".
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven) + 0f; }
		public static int RoundToInt(float f) { return (int)Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0, length); }

		// A critically damped spring, as the engine's SmoothDamp, over this frame's deltaTime.
		public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime)
		{
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, x = omega * Time.deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target, temp = (velocity + omega * change) * Time.deltaTime;
			velocity = (velocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (target - current > 0 == output > target) { output = target; velocity = 0; }
			return output;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// The max is never returned here, since NextDouble stays below 1, while Unity's float
		/// Range includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public static class Time
	{
		/// <summary>
		/// These stay at zero until something sets them; in Unity they are read-only and the engine
		/// advances them every frame.
		/// </summary>
		public static float deltaTime, time, realtimeSinceStartup;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
		/// <summary>
		/// Draws nothing, while Unity draws the ray as a line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	// Kept in memory; host/ names the plain text file they are loaded from and saved to.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		public static void Load(string path)
		{
			file = path;
			values = File.Exists(path)
				? File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
				: new Dictionary<string, string>();
		}

		public static void Save()
		{
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static void DeleteAll() { values.Clear(); }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0)
		{
			return values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		// As the engine does, a null default comes back as an empty string.
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out string v) ? v : defaultValue ?? ""; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public class AnimationClip : Object
	{
		public float length;
		// The animation event: a method sent to the object's scripts when the clip ends.
		public string endEvent;
		// The CanvasGroup alpha the clip ends on (a fade); NaN leaves it alone.
		public float alpha = float.NaN;
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip;
	}

	// Holds the bools the scripts set; a state, trigger or bool value ("Opened=true")
	// that host/ gave a clip plays it, and the clip's end sets its alpha and sends its event.
	public class Animator : Behaviour
	{
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		AnimationClip current;
		float elapsed;

		/// <summary>
		/// A name with no clip is simply dropped, not kept set until a transition consumes it as
		/// Unity's triggers are.
		/// </summary>
		public void SetTrigger(string name) { Play(name); }
		public void SetBool(string name, bool value) { bools[name] = value; Play(name + (value ? "=true" : "=false")); }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }

		public void Play(string name)
		{
			if (!clips.TryGetValue(name, out AnimationClip clip)) return;
			current = clip;
			elapsed = 0;
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer)
		{
			// With no clip playing this gives one empty clip of length 0, where Unity gives an
			// empty array.
			return new[] { new AnimatorClipInfo { clip = current ?? new AnimationClip() } };
		}

		internal void Tick(float dt)
		{
			if (current == null || !gameObject.activeInHierarchy) return;
			elapsed += dt;
			if (elapsed < current.length) return;
			AnimationClip ended = current;
			current = null;
			CanvasGroup group = GetComponent<CanvasGroup>();
			if (group != null && !float.IsNaN(ended.alpha)) { group.alpha = ended.alpha; group.blocksRaycasts = ended.alpha > 0; }
			if (ended.endEvent != null) Engine.SendMessage(gameObject, ended.endEvent);
		}
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		float emissionRate;
		public bool isPlaying { get; private set; }
		public EmissionModule emission { get { return new EmissionModule { system = this }; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public struct EmissionModule
		{
			internal ParticleSystem system;
			public MinMaxCurve rate { get { return new MinMaxCurve(system.emissionRate); } set { system.emissionRate = value.constantMax; } }
		}

		public struct MinMaxCurve
		{
			public float constantMax;
			public MinMaxCurve(float constant) { constantMax = constant; }
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed at 1920 by 1080 unless set, whereas Unity reports the real window size
		/// and doesn't allow setting them.
		/// </summary>
		public static int width = 1920, height = 1080;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// Only logs the address, while Unity opens it with the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OPEN URL: " + url); }
	}

	public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

	// No keyboard here: host/ taps the on-screen controls instead.
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	public class Sprite : Object { }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool blocksRaycasts = true, interactable = true;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;
		public Vector3[] normals;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class MeshRenderer : Component { }

	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class HideInInspector : Attribute { }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public bool raycastTarget = true;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class VerticalLayoutGroup : Behaviour
	{
		public float spacing;
	}

	public class HorizontalLayoutGroup : Behaviour { }
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		public readonly Dictionary<string, float> values = new Dictionary<string, float>();
		/// <summary>
		/// Accepts any name and returns true, whereas Unity's returns false for a name that isn't
		/// an exposed parameter.
		/// </summary>
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		/// <summary>
		/// Only logs and always gives Ok, while Unity's sends the event to its analytics service
		/// and can report failures.
		/// </summary>
		public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data)
		{
			Debug.Log("ANALYTICS: " + name + " " + string.Join(", ", (data ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)));
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receipt, string signature)
		{
			Debug.Log("ANALYTICS: transaction " + productId + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency);
			return AnalyticsResult.Ok;
		}
	}
}

// Namespaces that the scripts name without using anything in them.
namespace UnityEngine.EventSystems { public class EventSystem { } }
namespace UnityEngine.SocialPlatforms { public interface ILocalUser { } }
