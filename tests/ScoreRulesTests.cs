/*
 * Checks the score rules: how tables rank entries and shift them on insert, and that a saved table
 * loads back the same. It also checks the percentage, the record posted to the score server for
 * each mode, the case folding of the name hash, and a failed scores request. Posted records are
 * read from what the server logs.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScoreRulesTests : Play
{
	/// <summary>
	/// Used as a neutral skill level wherever the level is not under test.
	/// </summary>
	const Settings.SkillLevels Amateur = Settings.SkillLevels.Amateur;

	// What the score server stored: board, name, score0 to score3 and data.
	string Posted(Settings.GameTypes type, ScoreInstance score)
	{
		Settings.GameType = type;
		score.Name = "Ru";
		// The first TakeLog throws away earlier output, so only this post's lines are returned.
		// The result is empty if nothing is posted.
		TakeLog();
		score.postScore();
		return TakeLog().Trim();
	}

	static int HashValue(string name)
	{
		// The hash value is private, so it is read by reflection from the m_uHash field.
		return (int)typeof(Hash).GetField("m_uHash", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hash.MakeHash(name));
	}

	// The default tables hold 20000 points and 20 hoops down to 1000 and 1, slot 5 15000 and 15.
	[Fact]
	public void TablesRankByPointsOrHoopsWithTieBreaks()
	{
		foreach (Settings.GameTypes type in new[] { Settings.GameTypes.Arcade, Settings.GameTypes.BinChallenge })
		{
			ScoreTable table = new ScoreTable(type);
			// 15000 ties slot 5 on points, and 16 hoops beat its 15, so it takes slot 5.
			Assert.Equal(5, table.addScore(new ScoreInstance("More", 15000, 30, 16, Amateur)));
			// A full tie goes below the existing entry, which has moved to 6, so this one takes 7.
			Assert.Equal(7, table.addScore(new ScoreInstance("Same", 15000, 30, 15, Amateur)));
			// 500 is below the lowest entry of 1000, so it is not placed.
			Assert.Equal(-1, table.addScore(new ScoreInstance("Low", 500, 30, 50, Amateur)));
		}
		foreach (Settings.GameTypes type in new[] { Settings.GameTypes.Traditional, Settings.GameTypes.Marathon })
		{
			ScoreTable table = new ScoreTable(type);
			table.Scores[5].TimeTaken = 50;
			ScoreInstance quicker = new ScoreInstance("Quick", 0, 30, 15, Amateur);
			quicker.TimeTaken = 40;
			// These modes rank by hoops and then by time, so 15 hoops in 40 s beats the same hoops
			// in 50 s.
			Assert.Equal(5, table.addScore(quicker));
			ScoreInstance slower = new ScoreInstance("Slow", 99999, 30, 15, Amateur);
			slower.TimeTaken = 60;
			// At 60 s this goes after the moved entry at 6, and its 99999 points are ignored.
			Assert.Equal(7, table.addScore(slower));
			Assert.Equal(-1, table.addScore(new ScoreInstance("Low", 99999, 30, 0, Amateur)));
		}
	}

	[Fact]
	public void InsertShiftsDownDropsLastAndSavedTableLoadsBack()
	{
		ScoreTable table = new ScoreTable(Settings.GameTypes.Traditional);
		ScoreInstance score = new ScoreInstance("Zed", 777, 40, 18, Settings.SkillLevels.Pro);
		score.TimeTaken = 12.5f;
		// Index 3 is given, and the score lands at slot 3 in the table, between Ccc and Ddd.
		table.insertScore(3, score);
		Assert.Equal(new[] { "Ccc", "Zed", "Ddd" }, Array.ConvertAll(table.Scores[2..5], s => s.Name));
		// Every later entry moves down one slot and the last is dropped.
		Assert.Equal("Sss", table.Scores[19].Name);

		table.SaveScores();
		ScoreTable loaded = new ScoreTable(Settings.GameTypes.Traditional);
		for (int i = 0; i < 20; i++)
		{
			ScoreInstance a = table.Scores[i], b = loaded.Scores[i];
			Assert.Equal((a.Name, a.ArcadeScore, a.ShotsTaken, a.HoopsScored, a.TimeTaken, a.SkillLevel), (b.Name, b.ArcadeScore, b.ShotsTaken, b.HoopsScored, b.TimeTaken, b.SkillLevel));
		}
		// Saving the Traditional table leaves the Marathon table as it was.
		Assert.Equal("Ddd", new ScoreTable(Settings.GameTypes.Marathon).Scores[3].Name);
	}

	[Fact]
	public void PercentageRoundsToNearestAndNoShotsGivesHoopsTimesHundred()
	{
		// 2 of 3 is 66.7%, which rounds to 67.
		Assert.Equal(67, new ScoreInstance("A", 0, 3, 2, Amateur).getPercentage());
		Assert.Equal(33, new ScoreInstance("A", 0, 3, 1, Amateur).getPercentage());
		// With no shots the result is hoops times 100, so 2 hoops give 200.
		Assert.Equal(200, new ScoreInstance("A", 0, 0, 2, Amateur).getPercentage());
	}

	[Fact]
	public void PostedRecordIsPackedForEachMode()
	{
		Assert.Equal("Score server: Arcade Ru 1234 7 9 77 257", Posted(Settings.GameTypes.Arcade, new ScoreInstance(null, 1234, 9, 7, Amateur)));
		Assert.Equal("Score server: HasBins Ru 800 0 0 100 256", Posted(Settings.GameTypes.BinChallenge, new ScoreInstance(null, 800, 0, 5, Settings.SkillLevels.Beginner)));
		ScoreInstance traditional = new ScoreInstance(null, 1234, 3, 2, Settings.SkillLevels.Pro);
		traditional.TimeTaken = 12.3456f;
		// The time is scaled by 1000 and cut, so 12.3456 s becomes 12345.
		Assert.Equal("Score server: Traditional Ru 2 12345 3 66 258", Posted(Settings.GameTypes.Traditional, traditional));
		// A Marathon score posts nothing at all.
		Assert.Equal(string.Empty, Posted(Settings.GameTypes.Marathon, traditional));
	}

	[Fact]
	public void HashFoldsOnlyAsciiLowerCase()
	{
		Assert.Equal(HashValue("ABC"), HashValue("abc"));
		Assert.Equal(HashValue("Z"), HashValue("z"));
		// These pairs differ by 32 like the letter cases, but they are not letters, so they are
		// not folded.
		Assert.NotEqual(HashValue("["), HashValue("{"));
		Assert.NotEqual(HashValue("@"), HashValue("`"));
		// (65 << 5) ^ 66
		Assert.Equal(2146, HashValue("AB"));
	}

	[Fact]
	public void FailedScoresRequestGivesNullAndKeepsPage()
	{
		// Port 0 gets a free port from the system. Stopping the listener leaves nothing there to
		// answer.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		HiScoreData.serverUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HiScoreData.totalScores = 41;
		HiScoreData.firstScore = 40;
		HiScoreData.profileScore = 42;

		Assert.Null(HiScoreData.getScores("Game", "Arcade"));
		// The failed request leaves all three page counters as they were.
		Assert.Equal(new[] { 41, 40, 42 }, new[] { HiScoreData.totalScores, HiScoreData.firstScore, HiScoreData.profileScore });
	}
}
