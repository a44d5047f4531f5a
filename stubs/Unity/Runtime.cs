// Stand-in for the Unity engine (not Unity's code): time, input, logging, the application, PlayerPrefs, Resources and the yield instructions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static void Advance(float frame)
		{
			deltaTime = frame * timeScale;
			time += deltaTime;
			// Unity's realtimeSinceStartup follows the wall clock; here it grows only by the
			// unscaled frame lengths passed to Advance.
			realtimeSinceStartup += frame;
		}
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; }
	}

	public enum KeyCode { None, Space, Return, Escape, I, O, F12 }

	public struct Touch { public int fingerId; }

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool[] mouseButtons = new bool[3];
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		/// <summary>Host: the key is down in the next frame.</summary>
		public static void PressKey(KeyCode key) { pressed.Add(key); }
		/// <summary>Host: an axis's value until it is set again.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name)
		{
			KeyCode key;
			return Enum.TryParse(name, true, out key) && down.Contains(key);
		}
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static bool GetMouseButton(int button) { return mouseButtons[button]; }

		internal static void BeginFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset()
		{
			pressed.Clear(); down.Clear(); axes.Clear();
			mouseButtons = new bool[3];
			touches = new Touch[0];
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		static void Write(LogType type, string message) { Application.Report(type, message); }
		public static void Log(object message) { Write(LogType.Log, message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write(LogType.Warning, message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Write(LogType.Error, message == null ? "Null" : message.ToString()); }
		public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
	}

	public static class Application
	{
		public static string productName = "";
		public static string version = "";
		internal static bool quitRequested;
		static string folder = Path.Combine(Path.GetTempPath(), "unity-standin");

		/// <summary>The data folder (set by the host); PlayerPrefs are kept in it.</summary>
		public static string dataPath { get { return folder; } set { folder = value; PlayerPrefs.Load(); } }
		/// <summary>Host: true once the game has asked to quit.</summary>
		public static bool isQuitting { get { return quitRequested; } }
		/// <summary>
		/// Unity's Quit closes the player; this stub only sets a flag for the host to read.
		/// </summary>
		public static void Quit() { quitRequested = true; }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>Whether Debug output is printed to the console (the host prints it).</summary>
		public static bool printLog = true;
		internal static void Report(LogType type, string message)
		{
			if (printLog) Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
			// Unity passes the stack trace to listeners; this stub always passes an empty string.
			if (logMessageReceived != null) logMessageReceived(message, "", type);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			values = new Dictionary<string, string>();
			if (!File.Exists(FilePath)) return;
			foreach (var line in File.ReadAllLines(FilePath))
			{
				var i = line.IndexOf('\t');
				if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
			}
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.dataPath);
			File.WriteAllLines(FilePath, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
		/// <summary>
		/// Unity writes PlayerPrefs to disk on Save or on quit; this stub rewrites the whole file
		/// on every set.
		/// </summary>
		static void Set(string key, string value) { values[key] = value; Save(); }

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static string GetString(string key, string defaultValue = "") { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	}

	public static class Resources
	{
		// the game's art is not here: a blank placeholder named after the path
		public static T Load<T>(string path) where T : Object
		{
			// Unity returns null when no asset is at the path; this stub always returns a new
			// object, and a GameObject made here belongs to no scene.
			if (typeof(T) == typeof(GameObject)) return (T)(Object)new GameObject(path, null, new Type[0]);
			var asset = (T)Activator.CreateInstance(typeof(T), true);
			asset.name = path;
			return asset;
		}
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static float fogStartDistance, fogEndDistance;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }
}
