/*
 * Keeps a ranked list of 20 high scores for one game type and stores it in PlayerPrefs. The
 * constructor seeds every slot with a copy of the built-in defaults and then overlays any saved
 * values. addScore finds where a new result ranks, and insertScore and setScore shift the entries
 * down and copy values into the existing ScoreInstance objects. The array therefore always keeps
 * the same 20 instances, and the caller's object is never stored.
 */
using System;
using UnityEngine;

public class ScoreTable {

    public Settings.GameTypes GameType;

    /// <summary>
    /// Built-in entries with descending scores and hoops, all at Beginner with TimeTaken 0. They
    /// are copied into Scores rather than shared, so later edits never change these defaults.
    /// </summary>
    private static ScoreInstance[] defaultTable =   {   new ScoreInstance("Aaa", 20000, 30, 20, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Bbb", 19000, 30, 19, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Ccc", 18000, 30, 18, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Ddd", 17000, 30, 17, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Eee", 16000, 30, 16, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Fff", 15000, 30, 15, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Ggg", 14000, 30, 14, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Hhh", 13000, 30, 13, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Iii", 12000, 30, 12, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Jjj", 11000, 30, 11, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Kkk", 10000, 30, 10, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Lll", 9000, 30, 9, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Mmm", 8000, 30, 8, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Nnn", 7000, 30, 7, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Ooo", 6000, 30, 6, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Ppp", 5000, 30, 5, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Qqq", 4000, 30, 4, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Rrr", 3000, 30, 3, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Sss", 2000, 30, 2, Settings.SkillLevels.Beginner),
                                                        new ScoreInstance("Ttt", 1000, 30, 1, Settings.SkillLevels.Beginner)};
    /// <summary>
    /// The loop in the constructor reads defaultTable by the same index, so its length must not
    /// exceed defaultTable's.
    /// </summary>
    public ScoreInstance[] Scores = new ScoreInstance[20];

    public ScoreTable(Settings.GameTypes gameType)
    {
        for (int index = 0; index < Scores.Length; index++)
        {
            Scores[index] = new ScoreInstance(defaultTable[index]);
        }
        GameType = gameType;
        // Loading must come after seeding, because each PlayerPrefs read falls back to the value
        // already in the slot.
        LoadScores();
    }

    public void LoadScores()
    {
        // Keys join the slot index, this prefix and a field name. Slot 3 of Arcade, for example,
        // uses the key "3scores_Arcadename".
        String s = "scores_" + GameType.ToString();
        int index = 0;
        foreach (ScoreInstance score in Scores)
        {
            score.Name = PlayerPrefs.GetString(index + s + "name", score.Name);
            score.ArcadeScore = PlayerPrefs.GetInt(index + s + "score", score.ArcadeScore);
            score.ShotsTaken = PlayerPrefs.GetInt(index + s + "shots", score.ShotsTaken);
            score.HoopsScored = PlayerPrefs.GetInt(index + s + "hoops", score.HoopsScored);
            score.TimeTaken = PlayerPrefs.GetFloat(index + s + "time", score.TimeTaken);
            // The skill is stored by enum name. Enum.Parse throws if the saved string matches no
            // SkillLevels name.
            score.SkillLevel = (Settings.SkillLevels)Enum.Parse(typeof(Settings.SkillLevels), PlayerPrefs.GetString(index + s + "skill", score.SkillLevel.ToString()));
            index++;
        }
    }

    public void SaveScores()
    {
        // Uses the same key pattern as LoadScores, so the two must stay in step.
        String s = "scores_" + GameType.ToString();
        int index = 0;
        foreach (ScoreInstance score in Scores)
        {
            PlayerPrefs.SetString(index + s + "name", score.Name);
            PlayerPrefs.SetInt(index + s + "score", score.ArcadeScore);
            PlayerPrefs.SetInt(index + s + "shots", score.ShotsTaken);
            PlayerPrefs.SetInt(index + s + "hoops", score.HoopsScored);
            PlayerPrefs.SetFloat(index + s + "time", score.TimeTaken);
            PlayerPrefs.SetString(index + s + "skill", score.SkillLevel.ToString());
            index++;
        }
    }

    /// <summary>
    /// Returns the slot the new result was inserted at, or -1 if it beats no entry. A result equal
    /// to an entry on both keys ranks below it.
    /// </summary>
    public int addScore(ScoreInstance score)
    {
  
        // Arcade and BinChallenge rank by higher ArcadeScore, with more hoops breaking a tie.
        // Every other type ranks by more hoops, with less time breaking a tie.
        if (GameType == Settings.GameTypes.Arcade ||
            GameType == Settings.GameTypes.BinChallenge)
        {
            for (int index = 0; index < Scores.Length; index++)
            {
                if (score.ArcadeScore > Scores[index].ArcadeScore)
                {
                    this.insertScore(index, score);
                    return index;
                }
                else if (score.ArcadeScore == Scores[index].ArcadeScore &&
                    score.HoopsScored > Scores[index].HoopsScored)
                {
                    this.insertScore(index, score);
                    return index;
                }
            }

        }
        else
        {
            for (int index = 0; index < Scores.Length; index++)
            {
                if (score.HoopsScored > Scores[index].HoopsScored)
                {
                    this.insertScore(index, score);
                    return index;
                }
                else if (score.HoopsScored == Scores[index].HoopsScored &&
                            score.TimeTaken < Scores[index].TimeTaken)
                {
                    this.insertScore(index, score);
                    return index;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Out-of-range indexes, including the -1 from addScore, are ignored.
    /// </summary>
    public void insertScore( int index, ScoreInstance score )
    {
        if (index >= 0 && index < Scores.Length)
        {
            // Works from the end so each entry is copied before it is overwritten, and the old
            // last entry is dropped. Inserting at 18 copies slot 18 into 19, then writes the new
            // result into 18.
            for (int i = Scores.Length - 1; i > index; i--)
            {
                this.setScore(i, Scores[i-1]);
            }
            this.setScore(index, score);
        }
    }

    public void setScore( int index, ScoreInstance score )
    {
        Scores[index].Name = score.Name;
        Scores[index].ArcadeScore = score.ArcadeScore;
        Scores[index].HoopsScored = score.HoopsScored;
        Scores[index].ShotsTaken = score.ShotsTaken;
        Scores[index].SkillLevel = score.SkillLevel;
        Scores[index].TimeTaken = score.TimeTaken;
    }
}
