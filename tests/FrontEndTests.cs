/*
 * Drives the front-end and score scenes as a player would, through taps, key presses, typing and
 * counted frames, and checks the panel shown, label texts, material names and lines written to the
 * log. The tests share static game state (profiles, game type, the score to display, screen size,
 * ad density), so each sets what it needs before loading a scene, and TakeLog is called before an
 * action to drop earlier lines.
 */
using System;
using UnityEngine;
using Xunit;

public class FrontEndTests : Play
{
	/// <summary>
	/// Gives the prefix plus the first 8 hex digits of a new GUID, so scores posted under the name
	/// in earlier runs are unlikely to match it.
	/// </summary>
	static string Unique(string prefix)
	{
		return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
	}

	static HiScoreItemScript[] Rows
	{
		get { return Get<HiScoreTable>("Table").scoreItems; }
	}

	static void MainMenu()
	{
		Load("FrontEnd Scene");
		Open("MainMenu");
	}

	[Fact]
	public void SplashPassesToTitleAndTitleTapLoadsFrontEnd()
	{
		Assert.Equal("Logo", Panel);
		// The logo is still up after 115 more frames and gone within 10 more, which pins the
		// switch to the title between frames 116 and 125.
		Player.Frames(115);
		Assert.Equal("Logo", Panel);
		Player.Frames(10);
		Assert.Equal("TitleMenu", Panel);
		Run("tap TitleLogo");
		Assert.Equal("FrontEnd Scene", Host.scene);
		Run("tap CyraRelLogo");
		Assert.Equal("TitleMenu", Panel);
		Assert.Equal("Trial Version", Text("LicenceStatus"));
		Load("FrontEnd Scene");
		Assert.Equal("TitleMenu", Panel);
	}

	[Fact]
	public void NamedProfileIsSavedAndSurvivesRestart()
	{
		Load("FrontEnd Scene");
		Run("tap CyraRelLogo", "tap TitleLogo", "tap Profile2");
		Assert.Equal("ProfileSelect", Panel);
		// Typing without closing the keyboard shows the name at once but keeps the panel; closing
		// it commits the profile and moves on to the main menu.
		Host.Type("Bob", false);
		Player.Frames(1);
		Assert.Equal("Bob", Text("Profile2Name"));
		Assert.Equal("ProfileSelect", Panel);
		Host.Type("Bob", true);
		Player.Frames(5);
		Assert.Equal("MainMenu", Panel);

		// Starting the player again on the same preferences file and clearing the static profiles
		// acts as a restart, so the name has to come back from the saved file.
		Player.Start(PrefsPath, Server.Url);
		UserProfile.profiles = null;
		UserProfile.current = null;
		Load("FrontEnd Scene");
		Open("ProfileSelect");
		Assert.Equal("Bob", Text("Profile2Name"));
		Run("tap Profile2");
		Assert.Equal("MainMenu", Panel);
		Assert.Equal("Bob", UserProfile.current.name);
	}

	[Fact]
	public void MenusSetUpGameAndLoadVenue()
	{
		MainMenu();
		Run("tap PlayTraditional");
		Assert.Equal("LevelMenu", Panel);
		Run("tap Pro");
		Assert.Equal("ArenaMenu", Panel);
		Run("tap Yard");
		Assert.Equal("PreGameMenu", Panel);
		Assert.Equal("25 Shots icon", Get<PlaneMesh>("GameModeIcon").renderer.sharedMaterial.name);
		Assert.Equal("Pro icon", Get<PlaneMesh>("SkillIcon").renderer.sharedMaterial.name);
		Assert.Equal("Yard icon", Get<PlaneMesh>("VenueIcon").renderer.sharedMaterial.name);
		// Play goes through the loading panel first; the venue scene is in place two frames later.
		Player.Tap("Play");
		Assert.Equal("LoadingMenu", Menus.GoingToPanel.name);
		Player.Frames(2);
		Assert.Equal("Yard Scene", Host.scene);

		MainMenu();
		Run("tap PlayHasBins");
		Assert.Equal("PreGameMenu", Panel);
		Assert.Equal("Has Bins icon", Get<PlaneMesh>("GameModeIcon").renderer.sharedMaterial.name);
		Assert.Equal("Amateur icon", Get<PlaneMesh>("SkillIcon").renderer.sharedMaterial.name);
		Assert.Equal("Gym icon", Get<PlaneMesh>("VenueIcon").renderer.sharedMaterial.name);
		Run("tap Play");
		Assert.Equal("Bins Scene", Host.scene);
	}

	[Fact]
	public void OptionsLeadToPanelsAndRateOpensTrialPage()
	{
		MainMenu();
		Run("tap Options");
		Assert.Equal("OptionsMenu", Panel);
		Run("tap HiScores");
		Assert.Equal("HiScores", Panel);
		Open("OptionsMenu");
		Run("tap SelectProfile");
		Assert.Equal("ProfileSelect", Panel);
		Open("MainMenu");
		TakeLog();
		Run("tap Rate");
		Assert.Contains("OpenURL: https://market.android.com/details?id=YOUR_TRIAL_APP_ID", TakeLog());
	}

	[Fact]
	public void BackEscapeAndQuitNavigate()
	{
		MainMenu();
		Run("tap PlayArcade", "tap Amateur");
		Assert.Equal("ArenaMenu", Panel);
		Run("tap Back");
		Assert.Equal("LevelMenu", Panel);
		Run("tap Back");
		Assert.Equal("MainMenu", Panel);
		Run("escape");
		Assert.Equal("QuitMenu", Panel);
		Run("tap Back");
		Assert.Equal("MainMenu", Panel);
		Run("escape", "tap QuitGame");
		Assert.True(Host.quit);
	}

	[Fact]
	public void TrialDimsAndRefusesFullGameButtonsAndFlagsPostedScores()
	{
		MainMenu();
		// In the trial the button and its text are drawn at reduced alpha, 0.75 and 0.5, and a tap
		// only plays the error sound.
		FrontEndButton like = Get<FrontEndButton>("Like");
		Assert.Equal(0.5f, like.textItem.renderer.sharedMaterial.color.a);
		Assert.Equal(0.75f, like.renderer.sharedMaterial.color.a);
		TakeLog();
		Run("tap Like");
		string log = TakeLog();
		Assert.Contains("Sound: button error", log);
		Assert.DoesNotContain("OpenURL", log);

		string name = Unique("Trial");
		UserProfile.initialise();
		UserProfile.current = UserProfile.profiles[0];
		UserProfile.current.name = name;
		Settings.GameType = Settings.GameTypes.Arcade;
		ScoreMenusScript.displayScore = new ScoreInstance("x", 5000, 10, 5, Settings.SkillLevels.Pro);
		Load("Scores Scene");
		Assert.Equal("Purchase", Panel);
		// The line holds the game type, the profile's name rather than the score's own, then 5000,
		// 5, 10 and 50 (5 out of 10 as a percentage), and the skill level plus 256, the flag a
		// trial adds.
		Assert.Contains("Score server: Arcade " + name + " 5000 5 10 50 " + (256 + (int)Settings.SkillLevels.Pro), TakeLog());
	}

	[Fact]
	public void BannerFollowsPanelAndScreenAndRefreshes()
	{
		Load("FrontEnd Scene");
		// A 320 by 50 banner centred on the 480 by 800 screen: x = (480 - 320) / 2 = 80, and y =
		// 800 - 50 = 750 at the bottom; the main menu moves it to the top.
		Assert.Contains("Ads: banner BANNER at (80, 750)", TakeLog());
		Open("MainMenu");
		string log = TakeLog();
		Assert.Contains("Ads: banner destroyed", log);
		Assert.Contains("Ads: banner BANNER at (80, 0)", log);
		// 4 frames have run: the refresh is due at 10 s, 300 frames.
		Player.Frames(280);
		Assert.DoesNotContain("refreshed", TakeLog());
		Player.Frames(30);
		Assert.Contains("Ads: banner refreshed", TakeLog());

		Screen.width = 800;
		Screen.height = 1280;
		Load("FrontEnd Scene");
		// On 800 by 1280 the 300 by 250 rectangle is used: (800 - 300) / 2 = 250 and 1280 - 250 =
		// 1030.
		Assert.Contains("Ads: banner IAB_MRECT at (250, 1030)", TakeLog());

		// A full-HD phone at three pixels a point gets the phone banners.
		Screen.width = 1080;
		Screen.height = 1920;
		AdMobAndroid.screenDensity = 3;
		Load("FrontEnd Scene");
		Load("Indoor Scene");
		// Density goes back to 1 before the assertions, so a failure cannot leave it at 3 for
		// later tests.
		AdMobAndroid.screenDensity = 1;
		string phone = TakeLog();
		// At density 3 the 320 by 50 banner covers 960 by 150 pixels: (1080 - 960) / 2 = 60 and
		// 1920 - 150 = 1770.
		Assert.Contains("Ads: banner BANNER at (60, 1770)", phone);
		Assert.Contains("Ads: banner phone320x50 at (60, 0)", phone);
	}

	[Fact]
	public void HiScoresPageCycleModesAndShowGlobalAndFriends()
	{
		string name = Unique("Hi");
		for (int i = 0; i < 10; i++)
		{
			new ScoreInstance("Filler", 0, 1, 0, Settings.SkillLevels.Beginner).postScore();
		}
		// Ten filler scores of 0 go in first and this one of -1 after, so the player's row falls
		// below the first ten on the global table.
		new ScoreInstance(name, -1, 1, 0, Settings.SkillLevels.Beginner).postScore();
		UserProfile.initialise();
		UserProfile.current = UserProfile.profiles[1];
		UserProfile.current.name = name;

		Load("FrontEnd Scene");
		Open("HiScores");
		Assert.Equal("Aaa", Rows[0].scoreName.text);
		Assert.Equal("Jjj", Rows[9].scoreName.text);
		// Down moves on one ten-row page, from Aaa to the eleventh name, Kkk.
		Run("tap Down");
		Assert.Equal("Kkk", Rows[0].scoreName.text);
		Run("tap Up");
		Assert.Equal("Aaa", Rows[0].scoreName.text);
		Run("tap HiScoreTableToggle");
		Assert.Equal("11", Rows[0].scorePos.text);
		Run("tap HiScoreTableToggle");
		Assert.Equal("1", Rows[0].scorePos.text);

		Run("tap GameMode");
		Assert.Equal("25 Shots", Text("GameModeText"));
		Run("tap GameMode");
		Assert.Equal("HAS BINS", Text("GameModeText"));
		Run("tap GameMode");
		Assert.Equal("Arcade", Text("GameModeText"));

		Run("tap OnLine");
		HiScoreItemScript mine = Array.Find(Rows, r => r.scoreName.text == name);
		Assert.Equal("highlight", mine.scoreName.renderer.sharedMaterial.name);
		Assert.True(int.Parse(Rows[0].scorePos.text) > 10);
		Assert.Equal("Global", Get<HiScoreTable>("Table").tableTitle.scoreName.text);
		Run("tap OnLine");
		Assert.Equal("Aaa", Rows[0].scoreName.text);

		ScoreMenusScript.displayScore = null;
		Load("Scores Scene");
		Open("HiScores");
		TakeLog();
		Get<HiScoreTable>("Table").FriendsScores();
		Player.Frames(3);
		Assert.Contains("Facebook: friends' scores asked for", TakeLog());
	}
}
