using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host example does, on a new preferences file, with fresh profiles and
/// tables and the score server stand-in, and keeps what the stand-ins log.
/// </summary>
public abstract class Play : IDisposable
{
	protected static readonly ScoreServer Server = new ScoreServer();
	readonly TextWriter m_Console = Console.Out;
	StringWriter m_Log = new StringWriter();
	protected readonly string PrefsPath = Path.GetTempFileName();

	protected Play()
	{
		Console.SetOut(m_Log);
		UnityEngine.Random.seed = 7;
		Player.Start(PrefsPath, Server.Url);
		Globals.GamePaused = false;
		UserProfile.profiles = null;
		UserProfile.current = null;
		foreach (Settings.GameTypes type in Enum.GetValues(typeof(Settings.GameTypes)))
		{
			Settings.GameType = type;
			Settings.getScoreTable().Scores = new ScoreTable(type).Scores;
		}
		Settings.GameType = Settings.GameTypes.Arcade;
		Settings.SkillLevel = Settings.SkillLevels.Amateur;
		Settings.Court = Settings.Courts.Gym;
	}

	public void Dispose()
	{
		Console.SetOut(m_Console);
		File.Delete(PrefsPath);
	}

	// What was logged since the last call.
	protected string TakeLog()
	{
		string log = m_Log.ToString();
		m_Log = new StringWriter();
		Console.SetOut(m_Log);
		return log;
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Player.Run(command);
		}
	}

	protected static void Load(string scene)
	{
		Host.LoadScene(scene);
		Player.Frames(2);
	}

	protected static T Get<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
		Assert.True(go != null, name + " is not active");
		return go.GetComponent<T>();
	}

	protected static string Text(string name)
	{
		return Get<TextMesh>(name).text;
	}

	protected static FrontEndPanelManager Menus
	{
		get
		{
			foreach (GameObject go in Host.objects)
			{
				if (go.active && go.GetComponent<FrontEndPanelManager>() != null)
				{
					return go.GetComponent<FrontEndPanelManager>();
				}
			}
			return null;
		}
	}

	protected static string Panel { get { return Menus.ActivePanel != null ? Menus.ActivePanel.name : null; } }

	// Opens a panel of the front end as a button there would.
	protected static void Open(string panel)
	{
		Menus.gotoPanel(panel);
		Player.Frames(2);
	}
}
