/*
 * Plays through the score screen after a game, from a set score under a profile with a unique
 * name. The tests check the panel order Purchase, Rate and then Score, the local and posted
 * records, the displayed values, and the exits. Sharing is also checked: it logs in and then posts
 * once per visit.
 */
using System;
using UnityEngine;
using Xunit;

public class ScoresTests : Play
{
	/// <summary>
	/// A new name for each test, so this test's server rows and log lines can be told apart.
	/// </summary>
	readonly string m_Name = "Sc" + Guid.NewGuid().ToString("N").Substring(0, 8);

	// 15500 points ranks between the default table's 16000 and 15000, in slot 5.
	void ShowScores()
	{
		UserProfile.initialise();
		UserProfile.current = UserProfile.profiles[0];
		UserProfile.current.name = m_Name;
		ScoreMenusScript.displayScore = new ScoreInstance(null, 15500, 30, 20, Settings.SkillLevels.Amateur);
		ScoreMenusScript.displayScore.TimeTaken = 60;
		// Loading the scene enters the score in the table and posts it.
		Load("Scores Scene");
	}

	[Fact]
	public void ScoresScreenShowsEntersAndPostsTheScoreAndNavigates()
	{
		ShowScores();
		Assert.Equal("Purchase", Panel);
		Assert.Equal(m_Name, Settings.getScoreTable().Scores[5].Name);
		Assert.Equal(15500, Settings.getScoreTable().Scores[5].ArcadeScore);
		// A fresh table reads the entry back, which shows it was saved.
		Assert.Equal(m_Name, new ScoreTable(Settings.GameTypes.Arcade).Scores[5].Name);
		Assert.Contains("Score server: Arcade " + m_Name + " 15500 20 30 66 257", TakeLog());

		Run("tap PurchaseContinue");
		Assert.Equal("RatePanel", Panel);
		TakeLog();
		Run("tap Rate");
		// Rating opens a store page and moves on to the score panel.
		Assert.Contains("OpenURL: https://market.android.com/details?id=meldelix.com.dunkadelic_trial", TakeLog());
		Assert.Equal("ScorePanel", Panel);
		Assert.Equal("15500", Text("Score"));
		Assert.Equal("30", Text("Shots"));
		Assert.Equal("20", Text("Hoops"));
		// 20 of 30 is 66.7%, which shows here as 67%.
		Assert.Equal("67%", Text("Percentage"));
		Assert.Equal("60.00", Text("Time"));
		// Slot 5 counts from zero, so it shows as rank 6.
		Assert.Equal("6", Text("Rank"));
		// 67% times 30 of 45 shots over 10 is 4.47: "Average".
		Assert.Equal("Average", Text("Rating"));
		Assert.Equal("HOOPS", Text("GameType"));
		Run("tap HiScores");
		Assert.Equal("HiScores", Panel);
		Run("tap Back", "tap PlayAgain");
		Assert.Equal("Indoor Scene", Host.scene);

		ShowScores();
		Run("tap PurchaseContinue");
		// On a later visit the rate panel is skipped.
		Assert.Equal("ScorePanel", Panel);
		Run("tap Quit");
		Assert.Equal("FrontEnd Scene", Host.scene);
		ShowScores();
		Run("escape");
		Assert.Equal("FrontEnd Scene", Host.scene);
	}

	[Fact]
	public void ShareLogsInThenPostsOncePerVisit()
	{
		ShowScores();
		Run("tap PurchaseContinue", "tap RateContinue");
		GameObject share = GameObject.Find("FBShare");
		TakeLog();
		Run("tap FBShare");
		string log = TakeLog();
		int post = log.IndexOf("Facebook: post \"Scored 15500 points playing Arcade mode on Amateur level.\" with picture http://www.meldelix.com/resources/gym3.png");
		Assert.True(log.IndexOf("Facebook: logged in") >= 0 && log.IndexOf("Facebook: logged in") < post, log);
		// Only one post appears, and it comes after the login.
		Assert.Equal(post, log.LastIndexOf("Facebook: post"));

		// Making the button active again still gives no second post in the same visit.
		share.SetActiveRecursively(true);
		Run("tap FBShare");
		Assert.DoesNotContain("Facebook", TakeLog());
	}
}
