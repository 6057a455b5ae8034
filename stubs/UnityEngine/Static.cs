// Stand-in for Unity's static services (Time, Input, Screen, Application, PlayerPrefs, Debug) and
// the yield instructions of coroutines. PlayerPrefs live in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool keepWaiting => false;
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal bool done;
		internal override bool keepWaiting => !done;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public TouchPhase phase; }

	/// <summary>Mouse and keys as the host sets them for the coming frame; no touches.</summary>
	public static class Input
	{
		static bool down, held, up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		/// <summary>Host side: the pointer for the next frame, pressed, held or released.</summary>
		public static void SetMouse(Vector3 position, bool press, bool hold, bool release)
		{
			mousePosition = position; down = press; held = hold; up = release;
		}

		public static void PressKey(KeyCode key) => keys.Add(key);
		internal static void EndFrame() { down = false; up = false; keys.Clear(); }
		internal static void Clear() { EndFrame(); held = false; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 unless set, where Unity reports the actual window or display size.
		/// </summary>
		public static int width = 720, height = 1280;
		public static bool fullScreen;
	}

	public static class Application
	{
		public static bool runInBackground;
		public static bool isShowingSplashScreen => false;
		public static void LoadLevelAdditive(string name) => Host.LoadScene(name);
		/// <summary>
		/// Only sets Host.quit, where Unity shuts the player down.
		/// </summary>
		public static void Quit() => Host.quit = true;
	}

	public enum SystemLanguage { English, German }

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
	}

	/// <summary>Saved to a file on every change, so a second start sees the first one's progress.</summary>
	public static class PlayerPrefs
	{
		static string path = "PlayerPrefs.prefs";
		static Dictionary<string, string> values;

		public static string FilePath
		{
			get => path;
			set { path = value; values = null; }
		}

		static Dictionary<string, string> Values => values ??= File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		static void Set(string key, string value)
		{
			Values[key] = value;
			File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
		public static void SetInt(string key, int value) => Set(key, value.ToString());
		public static void SetString(string key, string value) => Set(key, value);

		public static void DeleteAll()
		{
			Values.Clear();
			File.Delete(path);
		}
	}
}
