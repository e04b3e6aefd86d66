using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One record on the score server, and the game's client for it. Requests carry their values as
/// query parameters; an answer of scores is a line "total first profile" followed by one line per
/// record: name, score0, score1, score2, score3 and data, separated by tabs.
/// </summary>
public class HiScoreData
{
	// The score server's address; the host points it at the server.
	public static string serverUrl = "http://127.0.0.1:8080/";

	// Set by parseScores: the scores on the board, the rank of the first record returned, and the
	// player's rank (-1 when none).
	public static int totalScores = 0;
	public static int firstScore = 0;
	public static int profileScore = -1;

	public string name = string.Empty;
	public int score0;
	public int score1;
	public int score2;
	public int score3;
	/// <summary>
	/// The low byte holds the skill level, bit 8 the trial flag.
	/// </summary>
	public int data;

	public void postScore(string game, string board)
	{
		new WWW(serverUrl + "post?game=" + Uri.EscapeDataString(game) + "&board=" + Uri.EscapeDataString(board) +
			"&name=" + Uri.EscapeDataString(name) + "&score0=" + score0 + "&score1=" + score1 + "&score2=" + score2 +
			"&score3=" + score3 + "&data=" + data + "&device=" + Uri.EscapeDataString(SystemInfo.deviceUniqueIdentifier));
	}

	/// <summary>
	/// Asks for count scores from rank first; with a profile name and a device, for the page that
	/// holds that player's best score instead.
	/// </summary>
	public static WWW getScoresWWW(string game, string board, int first, int count, string profile, string device)
	{
		string url = serverUrl + "scores?game=" + Uri.EscapeDataString(game) + "&board=" + Uri.EscapeDataString(board) +
			"&first=" + first + "&count=" + count;
		if (profile != null && device != null)
		{
			url += "&profile=" + Uri.EscapeDataString(profile) + "&device=" + Uri.EscapeDataString(device);
		}
		return new WWW(url);
	}

	public static HiScoreData[] getScores(string game, string board)
	{
		return parseScores(getScoresWWW(game, board, 0, 10, null, null));
	}

	/// <summary>
	/// Returns null, leaving the statics as they were, when the request failed.
	/// </summary>
	public static HiScoreData[] parseScores(WWW www)
	{
		if (www.error != null)
		{
			return null;
		}
		string[] lines = www.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		string[] header = lines[0].Split(' ');
		totalScores = int.Parse(header[0]);
		firstScore = int.Parse(header[1]);
		profileScore = int.Parse(header[2]);

		List<HiScoreData> scores = new List<HiScoreData>();
		for (int i = 1; i < lines.Length; i++)
		{
			string[] fields = lines[i].Split('\t');
			HiScoreData score = new HiScoreData();
			score.name = fields[0];
			score.score0 = int.Parse(fields[1]);
			score.score1 = int.Parse(fields[2]);
			score.score2 = int.Parse(fields[3]);
			score.score3 = int.Parse(fields[4]);
			score.data = int.Parse(fields[5]);
			scores.Add(score);
		}
		return scores.ToArray();
	}
}
