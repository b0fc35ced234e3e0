// Stand-in for the Unity engine: time, input, screen, log, PlayerPrefs, resources, scenes, curves and the plain rendering/physics holders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's static engine services: time moves only through Advance, touches and screen
	/// size come from internal fields, and PlayerPrefs are read from path on first use and written
	/// back only by Save.
	/// </summary>
	public class Time
	{
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = unscaledTime = time = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(TouchPhase phase, Vector2 position) { this.phase = phase; this.position = position; }
		public TouchPhase phase { get; private set; }
		public Vector2 position { get; private set; }
	}

	public class Input
	{
		internal static Touch[] s_Touches = new Touch[0];
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
	}

	public sealed class Screen
	{
		internal static int s_Width = 720, s_Height = 1280;
		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
	}

	public class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public class PlayerPrefs
	{
		public static string path;
		static Dictionary<string, string> s_Values;

		static Dictionary<string, string> values
		{
			get
			{
				if (s_Values == null)
					s_Values = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				return s_Values;
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { string v; return values.TryGetValue(key, out v) ? v : string.Empty; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { s_Values = new Dictionary<string, string>(); }

		public static void Save()
		{
			if (path == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(values));
		}
	}

	public sealed class Resources
	{
		public static Object Load(string path) { Object o; return Engine.s_Resources.TryGetValue(path, out o) ? o : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>
		/// Interpolates linearly between neighbouring keys, unlike Unity, which follows each key's
		/// tangents; keys must be in time order.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Sprite : Object { }

	public class Renderer : Component
	{
		public Bounds bounds;
		public bool enabled = true;
		public int sortingOrder;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public enum ForceMode { Force, Impulse }

	public sealed class Rigidbody : Component
	{
		public Vector3 angularVelocity;
		/// <summary>
		/// Adds the torque straight to the angular velocity whatever the mode, unlike Unity, which
		/// divides by inertia and, for Force, scales by the time step.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity = angularVelocity + torque; }
		public bool IsSleeping() { return angularVelocity.x == 0 && angularVelocity.y == 0 && angularVelocity.z == 0; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.QueueLoad(sceneName, false); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueLoad(sceneName, mode == LoadSceneMode.Additive); }
		public static bool UnloadScene(string sceneName) { return Engine.Unload(sceneName); }
	}
}
