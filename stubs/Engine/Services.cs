// Stand-in for the engine's services: time, logging, player prefs, resources, application, screen,
// input, yield instructions and attributes. Headless: a frame is 1/30 s of unscaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, realtime, deltaTimeD;
		static double scale = 1;
		public static float time { get { return (float)timeD; } }
		public static float deltaTime { get { return (float)deltaTimeD; } }
		public static float unscaledDeltaTime { get { return EngineHost.FrameSeconds; } }
		public static float realtimeSinceStartup { get { return (float)realtime; } }
		public static float timeScale { get { return (float)scale; } set { scale = value; } }
		/// <summary>
		/// Every clock moves only when the host advances it, so realtimeSinceStartup counts frame
		/// steps rather than wall-clock time as in Unity.
		/// </summary>
		internal static void Advance(double unscaled)
		{
			deltaTimeD = unscaled * scale;
			timeD += deltaTimeD;
			realtime += unscaled;
		}
		internal static void Reset() { timeD = realtime = deltaTimeD = 0; scale = 1; }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Print(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { EngineHost.Print("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.Print("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom)
						? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}
		internal static void Reset() { values = null; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
		/// <summary>
		/// Prefs reach the JSON file only through Save, whereas Unity also writes them when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(Values));
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return EngineHost.LoadResource(path); }
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get { return EngineHost.Setting("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-data")); }
		}
		public static string version { get { return "1.0"; } }
		public static int targetFrameRate = -1;
		/// <summary>
		/// OpenURL and Quit only print a line, so no browser opens and the program keeps running,
		/// unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.Print("OpenURL: " + url); }
		public static void LoadLevel(int index) { EngineHost.LoadLevel(index); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return new AsyncOperation(index); }
		public static void Quit() { EngineHost.Print("Application.Quit"); }
	}

	public class YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>An additive scene load: progress climbs to 0.9 over frames, then waits for allowSceneActivation.</summary>
	public class AsyncOperation : CustomYieldInstruction
	{
		public float progress;
		public bool isDone;
		public bool allowSceneActivation = true;
		internal AsyncOperation(int level) { EngineHost.Schedule(0, () => Tick(level)); }
		void Tick(int level)
		{
			if (progress < 0.9f) progress = Math.Min(0.9f, progress + 0.1f);
			else if (allowSceneActivation)
			{
				EngineHost.BuildScene(level);
				progress = 1;
				isDone = true;
				return;
			}
			EngineHost.Schedule(0, () => Tick(level));
		}
		public override bool keepWaiting { get { return !isDone; } }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Desktop"; } }
		public static int graphicsMemorySize { get { return 2048; } }
	}

	public enum KeyCode { None, Space, Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input
	{
		static readonly HashSet<KeyCode> next = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		/// <summary>Holds key k down for the next frame.</summary>
		public static void HoldKey(KeyCode k) { next.Add(k); }
		/// <summary>
		/// A key counts as down on every frame it was held for, so holding it on two frames in a
		/// row makes GetKeyDown true on both, where Unity reports only the first; up gets the keys
		/// down last frame that are not held now.
		/// </summary>
		internal static void BeginFrame()
		{
			up.Clear();
			up.UnionWith(down);
			up.ExceptWith(next);
			down.Clear();
			down.UnionWith(next);
			next.Clear();
		}
		internal static void Reset() { next.Clear(); down.Clear(); up.Clear(); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}
}
