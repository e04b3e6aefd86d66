// Stand-in for Unity: time, screen, input, the application, saved preferences, the log, web
// requests and the phone's keyboard, as the scripts use them. Host.cs sets what the player does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }

	public enum iPhoneKeyboardType { Default }

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Time
	{
		internal static float s_DeltaTime, s_Time;

		public static float timeScale = 1f;
		public static float deltaTime { get { return Scene.s_InFixedUpdate ? Scene.FixedDeltaTime * timeScale : s_DeltaTime; } }
		public static float time { get { return s_Time; } }
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
	}

	// The host sets the button and presses keys; each frame compares the button with the last one.
	public static class Input
	{
		internal static Vector3 s_MousePosition;
		internal static bool s_Button, s_WasButton, s_LastButton;
		internal static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();

		internal static void BeginFrame()
		{
			s_WasButton = s_LastButton;
			s_LastButton = s_Button;
			s_Down.Clear();
			s_Down.UnionWith(s_Pressed);
			s_Pressed.Clear();
		}

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_LastButton && !s_WasButton; }
		public static bool GetMouseButton(int button) { return button == 0 && s_LastButton; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_LastButton && s_WasButton; }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
	}

	public static class Application
	{
		internal static bool s_Quit;

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { Scene.s_PendingLevel = name; }

		public static void Quit() { s_Quit = true; }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	// Kept in the file that the host names, written at the end of each frame that changed it.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static string s_Path;
		static bool s_Dirty;

		internal static void Open(string path)
		{
			s_Path = path;
			s_Values.Clear();
			if (path == null || !File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				string key = Uri.UnescapeDataString(parts[0]), value = Uri.UnescapeDataString(parts[2]);
				s_Values[key] = parts[1] == "i" ? int.Parse(value) : parts[1] == "f" ? (object)float.Parse(value, CultureInfo.InvariantCulture) : value;
			}
		}

		internal static void Flush()
		{
			if (!s_Dirty || s_Path == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in s_Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + type + "\t" + Uri.EscapeDataString(value));
			}
			File.WriteAllLines(s_Path, lines);
			s_Dirty = false;
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return s_Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		static void Set(string key, object value)
		{
			s_Values[key] = value;
			s_Dirty = true;
		}

		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public sealed class WaitForEndOfFrame { }

	// A real HTTP GET, made when the request is created, so it is done at once.
	public class WWW
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public string text = string.Empty;
		public string error;

		public WWW(string url)
		{
			try
			{
				HttpResponseMessage response = s_Client.GetAsync(url).GetAwaiter().GetResult();
				text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				error = response.IsSuccessStatusCode ? null : ((int)response.StatusCode).ToString() + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public bool isDone { get { return true; } }
	}

	public static class SystemInfo
	{
		// Stable for the machine: made from its name.
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	// Unity 3's on-screen keyboard: the host types into the open one and closes it.
	public class iPhoneKeyboard
	{
		internal static iPhoneKeyboard s_Open;

		public string text;
		internal bool m_Done;

		public bool done { get { return m_Done; } }

		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType keyboardType, bool autocorrection, bool multiline)
		{
			s_Open = new iPhoneKeyboard { text = text };
			return s_Open;
		}
	}
}
