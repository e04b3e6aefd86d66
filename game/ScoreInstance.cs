/*
 * Holds one player's game result and turns it into a percentage or a posted high-score record. The
 * fields are public and are copied field by field by setData, and ScoreTable uses this to fill its
 * fixed entries. postScore reads the static Settings.GameType to decide which fields become the
 * posted scores.
 */
using System;

public class ScoreInstance {

    public string Name = "Jordan";
    public int ArcadeScore = 0;
    public int ShotsTaken = 0;
    public int HoopsScored = 0;
    public float TimeTaken = 0;
    public Settings.SkillLevels SkillLevel = Settings.SkillLevels.Beginner;

    public ScoreInstance()
    {
    }

    /// <summary>
    /// TimeTaken is left at 0 by this constructor.
    /// </summary>
    public ScoreInstance(String name, int score, int shots, int hoops, Settings.SkillLevels skillLevel)
    {
        this.Name = name;
        this.ArcadeScore = score;
        this.ShotsTaken = shots;
        this.HoopsScored = hoops;
        this.SkillLevel = skillLevel;
    }

    public ScoreInstance(ScoreInstance inst)
    {
        this.setData(inst);
    }

    /// <summary>
    /// Name and SkillLevel are kept, so the same player can start a new game.
    /// </summary>
    public void Reset()
    {
        ArcadeScore = 0;
        ShotsTaken = 0;
        HoopsScored = 0;
        TimeTaken = 0.0f;
    }

    public void setData( ScoreInstance inst )
    {
        this.Name = inst.Name;
        this.ArcadeScore = inst.ArcadeScore;
        this.ShotsTaken = inst.ShotsTaken;
        this.HoopsScored = inst.HoopsScored;
        this.SkillLevel = inst.SkillLevel;
        this.TimeTaken = inst.TimeTaken;
    }

    /// <summary>
    /// The result is rounded to the nearest whole percent. For example, 7 hoops from 9 shots gives
    /// 77.78 + 0.5, which truncates to 78. With no shots the division is skipped and the value is
    /// HoopsScored * 100.
    /// </summary>
    public int getPercentage()
    {
        float percent = (float)HoopsScored * 100.0f;
        if (ShotsTaken > 0)
        {
            percent /= (float)ShotsTaken;
            percent += 0.5f;
        }
        return (int)percent;
    }

    public void postScore()
    {
        HiScoreData data = new HiScoreData();

        data.name = Name;
        if (Settings.GameType == Settings.GameTypes.Arcade)
        {
            data.score0 = ArcadeScore;
            data.score1 = HoopsScored;
        }
        else if (Settings.GameType == Settings.GameTypes.Traditional)
        {
            data.score0 = HoopsScored;
            // The time is scaled by 1000 and truncated to fit an int field. For example, 12.3456
            // becomes 12345.
            data.score1 = (int)(TimeTaken * 1000.0f);
        }
        else if (Settings.GameType == Settings.GameTypes.BinChallenge)
        {
            data.score0 = ArcadeScore;
            data.score1 = 0;
        }

        data.score2 = ShotsTaken;
        if (ShotsTaken > 0)
        {
            // This value is truncated without the +0.5 rounding that getPercentage uses, so 7 of 9
            // gives 77 here.
            data.score3 = (int)((float)HoopsScored * 100.0f / (float)ShotsTaken);
        }
        else
        {
            data.score3 = 100;
        }
        
        data.data = (int)SkillLevel;
        // The skill level sits in the low values, and 256 is added on top when the game is a trial
        // version.
        data.data += Globals.trialVersion ? 256 : 0;
        if (Settings.GameType == Settings.GameTypes.Arcade)
        {
            data.postScore("Dunkadelic", "Arcade");
        }
        else if (Settings.GameType == Settings.GameTypes.Traditional)
        {
            data.postScore("Dunkadelic", "Traditional");
        }
        else if (Settings.GameType == Settings.GameTypes.BinChallenge)
        {
            data.postScore("Dunkadelic", "HasBins");
        }
    }

}
