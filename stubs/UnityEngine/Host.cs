// Stand-in for Unity: the handle by which the host example and the tests play the engine's part,
// registering scene builders, loading scenes, running frames and acting as the player.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		// Starts afresh: no scene, no input, normal time, the default screen, and the preferences
		// kept in the given file (none: in memory).
		public static void Reset(string prefsPath)
		{
			Scene.Clear();
			Scene.s_Builders.Clear();
			Scene.s_Level = null;
			Scene.s_PendingLevel = null;
			Application.s_Quit = false;
			Time.timeScale = 1f;
			Screen.width = 480;
			Screen.height = 800;
			Input.s_Button = Input.s_LastButton = false;
			Input.s_Pressed.Clear();
			iPhoneKeyboard.s_Open = null;
			PlayerPrefs.Open(prefsPath);
		}

		public static void RegisterScene(string name, Action build) { Scene.s_Builders[name] = build; }

		public static void LoadScene(string name) { Scene.Load(name); }

		public static string scene { get { return Scene.s_Level; } }

		public static bool quit { get { return Application.s_Quit; } }

		public static void Step(float seconds) { Scene.Step(seconds); }

		// Keeps a built object as a prefab: inactive, outside the scene, ready to be copied.
		public static void Prefab(GameObject root)
		{
			foreach (GameObject go in root.Hierarchy())
			{
				go.m_Asset = true;
			}
			root.m_Active = false;
		}

		public static void SetMouse(Vector3 position, bool down)
		{
			Input.s_MousePosition = position;
			Input.s_Button = down;
		}

		// The key is down on the next frame.
		public static void PressKey(KeyCode key) { Input.s_Pressed.Add(key); }

		// Types into the open on-screen keyboard, closing it when asked; false when none is open.
		public static bool Type(string text, bool close)
		{
			iPhoneKeyboard keyboard = iPhoneKeyboard.s_Open;
			if (keyboard == null)
			{
				return false;
			}
			keyboard.text = text;
			keyboard.m_Done = close;
			if (close)
			{
				iPhoneKeyboard.s_Open = null;
			}
			return true;
		}

		// The scene's live objects, in the order they were made.
		public static IEnumerable<GameObject> objects
		{
			get
			{
				foreach (GameObject go in Scene.s_Objects.ToArray())
				{
					if (!go.m_Destroyed && !go.m_Asset)
					{
						yield return go;
					}
				}
			}
		}
	}
}
