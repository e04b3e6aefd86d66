/*
 * Drives the panel manager through the front-end scene and through a small menu built in code. The
 * tests cover the back history, a press on nested buttons, events from a panel that is not active,
 * and the paging of the high-score table. Each step waits two frames so that transitions can
 * settle before the active panel is read.
 */
using System;
using UnityEngine;
using Xunit;

public class PanelTests : Play
{
	// Counts the presses of a button named Inner that reach its panel.
	class Clicks : MonoBehaviour
	{
		/// <summary>
		/// Goes up once for each press that the panel passes to OnInner.
		/// </summary>
		public int count;

		void OnInner(FrontEndItem item)
		{
			count++;
		}
	}

	/// <summary>
	/// Waits two frames after going back, as Open does, so the transition has finished before Panel
	/// is read.
	/// </summary>
	static void Back()
	{
		Menus.goBack();
		Player.Frames(2);
	}

	[Fact]
	public void HistoryWalksBackAndResets()
	{
		Load("FrontEnd Scene");
		string start = Panel;
		// On an empty history, going back leaves the panel unchanged.
		Back();
		Assert.Equal(start, Panel);
		Open("MainMenu");
		Open("OptionsMenu");
		Open("HiScores");
		Back();
		Assert.Equal("OptionsMenu", Panel);
		Back();
		Assert.Equal("MainMenu", Panel);
		Back();
		Assert.Equal(start, Panel);
		Back();
		Assert.Equal(start, Panel);

		Open("MainMenu");
		Open("OptionsMenu");
		// Reset clears the history, so the next Back has nowhere to go and stays.
		Menus.resetHistory();
		Back();
		Assert.Equal("OptionsMenu", Panel);

		// The history grows past its first hundred steps.
		for (int i = 0; i <= 100; i++)
		{
			Open(i % 2 == 0 ? "MainMenu" : "OptionsMenu");
		}
		// There are 101 opens and the last, i = 100, is MainMenu, so Back returns to the one from
		// i = 99, OptionsMenu.
		Back();
		Assert.Equal("OptionsMenu", Panel);
	}

	[Fact]
	public void ButtonNestedInAButtonFiresOncePerPress()
	{
		FrontEndPanelManager manager = new GameObject("NestedMenus").AddComponent<FrontEndPanelManager>();
		// The menu sits far off at x = -1000, with its own camera 10 units in front, so that no
		// other scene object gets the tap.
		manager.transform.position = new Vector3(-1000, 0, 0);
		Camera camera = new GameObject("NestedCamera").AddComponent<Camera>();
		camera.transform.position = new Vector3(-1000, 0, -10);
		camera.isOrthoGraphic = true;
		manager.panelCameras = new Camera[] { camera };
		FrontEndPanel panel = new GameObject("NestedPanel").AddComponent<FrontEndPanel>();
		panel.transform.parent = manager.transform;
		panel.transform.localPosition = Vector3.zero;
		panel.addEventHandlers();
		Clicks clicks = panel.gameObject.AddComponent<Clicks>();
		Transform parent = panel.transform;
		foreach (string name in new[] { "Outer", "Inner" })
		{
			FrontEndButton button = new GameObject(name).AddComponent<FrontEndButton>();
			button.transform.parent = parent;
			// Each button sits 1 unit nearer the camera than its parent, so Inner lies in front of
			// Outer.
			button.transform.localPosition = new Vector3(0, 0, -1);
			parent = button.transform;
		}
		// Panels are gathered only after the buttons exist.
		manager.getPanels();
		Player.Frames(2);
		Player.Tap("Inner");
		// One count means the press on Inner reached the panel once, not a second time through
		// Outer.
		Assert.Equal(1, clicks.count);
	}

	[Fact]
	public void EventsOffTheActivePanelAreDropped()
	{
		Load("FrontEnd Scene");
		Open("MainMenu");
		Settings.GameType = Settings.GameTypes.Marathon;
		FrontEndButton arcade = Get<FrontEndButton>("PlayArcade");
		// During the transition no panel is active.
		Menus.gotoPanel("OptionsMenu");
		// The arcade button's Up would change the game type if it were handled, so Marathon
		// staying in place shows it was dropped.
		arcade.handleEvent(FrontEndEventHandler.ItemEvent.Up);
		Assert.Equal(Settings.GameTypes.Marathon, Settings.GameType);
		Player.Frames(2);
		Assert.Equal("OptionsMenu", Panel);
		// The button now belongs to an inactive panel, so its event is still dropped.
		arcade.handleEvent(FrontEndEventHandler.ItemEvent.Up);
		Player.Frames(2);
		Assert.Equal(Settings.GameTypes.Marathon, Settings.GameType);
		Assert.Equal("OptionsMenu", Panel);
		Get<FrontEndButton>("HiScores").handleEvent(FrontEndEventHandler.ItemEvent.Up);
		Player.Frames(2);
		Assert.Equal("HiScores", Panel);
	}

	[Fact]
	public void HiScoreTablePagesWithinLimits()
	{
		string name = "Last" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Settings.GameType = Settings.GameTypes.BinChallenge;
		for (int i = 0; i < 10; i++)
		{
			new ScoreInstance("Filler", 1, 1, 0, Settings.SkillLevels.Beginner).postScore();
		}
		// int.MinValue ranks below any other score, so this entry lands on the last page of the
		// table.
		new ScoreInstance(name, int.MinValue, 1, 0, Settings.SkillLevels.Beginner).postScore();
		Load("FrontEnd Scene");
		Open("HiScores");
		HiScoreTable table = Get<HiScoreTable>("Table");
		TextMesh top = table.scoreItems[0].scorePos;

		table.Up();
		Assert.Equal("1", top.text);
		table.Down();
		// Rows come ten to a page, so the next page starts at rank 11 and a further Down is
		// refused.
		Assert.Equal("11", top.text);
		table.Down();
		Assert.Equal("11", top.text);
		table.Up();
		Assert.Equal("1", top.text);

		// No profile is current: the global table opens on its first page.
		table.ToggleScores();
		Player.Frames(5);
		Assert.Equal("1", top.text);
		// A refused page fetches nothing, so the rows are not cleared.
		table.Up();
		Assert.Equal("1", top.text);
		table.Down();
		Player.Frames(5);
		Assert.Equal("11", top.text);
		table.Up();
		Player.Frames(5);
		Assert.Equal("1", top.text);

		UserProfile.initialise();
		UserProfile.current = UserProfile.profiles[3];
		UserProfile.current.name = name;
		table.ToggleScores();
		// Toggling twice returns to the global table, which now opens on the page holding the
		// current profile's score.
		table.ToggleScores();
		Player.Frames(5);
		string last = top.text;
		Assert.Contains(table.scoreItems, r => r.scoreName.text == name);
		// That page is the last one, so Down is refused, and the rows stay unchanged even after
		// the fetch frames.
		table.Down();
		Assert.Equal(last, top.text);
		Player.Frames(5);
		Assert.Equal(last, top.text);
	}
}
