using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host: starts the score server stand-in, registers the scenes, loads the first and runs
/// frames as the player's typed commands say, one a line, until the input ends or the game quits.
/// The first argument names the file that keeps the preferences (playerprefs.txt if none).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		using (ScoreServer server = new ScoreServer())
		{
			Player.Start(args.Length > 0 ? args[0] : "playerprefs.txt", server.Url);
			string line;
			while (!Host.quit && (line = Console.ReadLine()) != null)
			{
				Player.Run(line);
			}
		}
		return 0;
	}
}

/// <summary>
/// Acts as the player: each command touches the screen or a key, then runs a few frames.
/// </summary>
public static class Player
{
	public const float FrameTime = 1.0f / 30.0f;
	const int FramesPerCommand = 5;

	public static void Start(string prefsPath, string scoreServerUrl)
	{
		Host.Reset(prefsPath);
		HiScoreData.serverUrl = scoreServerUrl;
		Scenes.Register();
		Host.LoadScene("Intro Scene");
		Frames(1);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Host.quit; i++)
		{
			Host.Step(FrameTime);
		}
	}

	public static void Run(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : null;
		switch (words.Length > 0 ? words[0] : string.Empty)
		{
			case "":
				return;
			case "look":
				Look();
				return;
			case "tap":
				Tap(arg);
				break;
			case "throw":
				string[] values = (arg ?? "0.75").Split(' ');
				Throw(Number(values[0]), values.Length > 1 ? Number(values[1]) : 0.5f);
				break;
			case "knock":
				Knock(arg);
				break;
			case "escape":
				Host.PressKey(KeyCode.Escape);
				break;
			case "type":
				// The name shows while it is typed, then the keyboard closes.
				Host.Type(arg ?? string.Empty, false);
				Frames(1);
				Host.Type(arg ?? string.Empty, true);
				break;
			case "wait":
				Frames((int)Math.Round(Number(arg) * 30));
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				return;
		}
		Frames(FramesPerCommand);
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// An active object by name; copies of prefabs answer to the prefab's name too.
	static GameObject Find(string name)
	{
		GameObject go = name == null ? null : GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
		if (go == null)
		{
			Console.WriteLine("No active object named " + name);
		}
		return go;
	}

	// Where the object shows on the screen of the camera whose ray meets it there.
	static Vector3 ScreenPoint(GameObject target)
	{
		Vector3 point = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
		foreach (GameObject go in Host.objects)
		{
			Camera camera = go.active ? go.GetComponent<Camera>() : null;
			if (camera == null)
			{
				continue;
			}
			Vector3 p = camera.WorldToScreenPoint(target.transform.position);
			RaycastHit hit;
			bool onScreen = p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
			if (p.z > 0 && onScreen && Physics.Raycast(camera.ScreenPointToRay(p), out hit, 1000f) && hit.collider.gameObject == target)
			{
				return p;
			}
			point = p;
		}
		return point;
	}

	// Presses and releases over the named object, or the screen's centre.
	public static void Tap(string name)
	{
		Vector3 point = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
		if (name != null)
		{
			GameObject target = Find(name);
			if (target == null)
			{
				return;
			}
			point = ScreenPoint(target);
		}
		Host.SetMouse(point, true);
		Frames(1);
		Host.SetMouse(point, false);
		Frames(1);
	}

	// Drags up from the bottom centre by power of the ball's stroke, releasing at screen fraction x.
	public static void Throw(float power, float x)
	{
		float stroke = 500.0f;
		foreach (GameObject go in Host.objects)
		{
			BasketBall_Script ball = go.active ? go.GetComponent<BasketBall_Script>() : null;
			if (ball != null)
			{
				stroke = ball.MaxStrokeLength;
			}
		}
		Vector3 start = new Vector3(Screen.width * 0.5f, Screen.height * 0.1f, 0);
		Vector3 end = new Vector3(Screen.width * x, start.y + power * stroke, 0);
		Host.SetMouse(start, true);
		Frames(1);
		Host.SetMouse(end, true);
		Frames(1);
		GameObject bar = GameObject.Find("Power");
		if (bar != null)
		{
			Console.WriteLine("Power bar: " + bar.transform.localScale.y.ToString("0.00", CultureInfo.InvariantCulture));
		}
		Host.SetMouse(end, false);
		Frames(1);
	}

	// Tips the object over, standing in for the contact the engine's physics would compute.
	public static void Knock(string name)
	{
		GameObject target = Find(name);
		if (target != null)
		{
			target.transform.rotation = Quaternion.AngleAxis(90, new Vector3(1, 0, 0)) * target.transform.rotation;
			Console.WriteLine("Knocked over " + target.name);
		}
	}

	// The scene, each active panel, and every active text, picture and named material.
	public static void Look()
	{
		Console.WriteLine("Scene: " + Host.scene + (Globals.GamePaused ? " (paused)" : string.Empty));
		foreach (GameObject go in Host.objects)
		{
			Transform parent = go.transform.parent;
			if (!go.active || (parent != null && parent.GetComponent<HiScoreItemScript>() != null))
			{
				continue;
			}
			FrontEndPanelManager manager = go.GetComponent<FrontEndPanelManager>();
			HiScoreItemScript row = go.GetComponent<HiScoreItemScript>();
			TextMesh text = go.GetComponent<TextMesh>();
			GUIText guiText = go.GetComponent<GUIText>();
			GUITexture picture = go.GetComponent<GUITexture>();
			Renderer renderer = go.GetComponent<Renderer>();
			if (manager != null && manager.ActivePanel != null)
			{
				Console.WriteLine("Panel: " + manager.ActivePanel.name);
			}
			if (row != null)
			{
				string material = row.scoreName.renderer.sharedMaterial != null ? row.scoreName.renderer.sharedMaterial.name : string.Empty;
				Show(go, string.Join(" | ", row.scorePos.text, row.scoreName.text, row.scorePerc.text, row.scoreScore.text) + (material != string.Empty ? " [" + material + "]" : string.Empty));
			}
			else if (text != null)
			{
				Material material = renderer.sharedMaterial;
				Show(go, text.text + (material != null && material.color.a < 1 ? " (dimmed)" : string.Empty));
			}
			else if (renderer != null && renderer.sharedMaterial != null && renderer.sharedMaterial.name != string.Empty)
			{
				Show(go, "[" + renderer.sharedMaterial.name + "]");
			}
			if (guiText != null)
			{
				Show(go, guiText.text);
			}
			if (picture != null && picture.enabled && picture.texture != null)
			{
				Show(go, "[" + picture.texture.name + "]");
			}
		}
	}

	static void Show(GameObject go, string text)
	{
		if (text != string.Empty)
		{
			Console.WriteLine("  " + go.name + ": " + text.Replace("\n", " "));
		}
	}
}
