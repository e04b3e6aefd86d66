/*
 * Holds static game options and four high-score tables, one per game type. The static constructor
 * calls Initialise, which builds the tables in GameTypes order. The order matters because
 * getScoreTable indexes the array by (int)GameType. The flag m_bInitialised makes repeat calls
 * harmless.
 */
using UnityEngine;

public class Settings {

    public enum GameTypes
    {
        Arcade = 0,
        Traditional,
        Marathon,
        BinChallenge
    }

    public enum SkillLevels
    {
        Beginner = 0,
        Amateur,
        Pro,
        NBAStar
    }

    public enum Courts
    {
        Park = 0,
        Yard,
        Gym,
        Arena
    }

    public static string DefaultName = "Enter Name";

    public static int shotsTraditional = 25;
    public static int shotsMarathon = 99;

    static public GameTypes GameType = GameTypes.Arcade;
    static public SkillLevels SkillLevel = SkillLevels.Amateur;
    static public Courts Court = Courts.Gym;


    /// <summary>
    /// Arcade, Traditional, Marathon and BinChallenge sit at indices 0 to 3, matching their enum
    /// values.
    /// </summary>
    static private ScoreTable[] highScoreTables = new ScoreTable[4];

    static private bool m_bInitialised = false;

    /* Class constructor */

    static Settings()
    {
        Initialise();
    }

    /* Member functions */

    public static void Initialise()
    {
        if (m_bInitialised == false)
        {
            // Initialising always resets the selected type to Arcade.
            GameType = GameTypes.Arcade;
            highScoreTables[0] = new ScoreTable(GameTypes.Arcade);
            highScoreTables[1] = new ScoreTable(GameTypes.Traditional);
            highScoreTables[2] = new ScoreTable(GameTypes.Marathon);
            highScoreTables[3] = new ScoreTable(GameTypes.BinChallenge);
            Load();
            UserProfile.initialise();
            m_bInitialised = true;
        }
    }

    public static void Load()
    {
        DefaultName = PlayerPrefs.GetString("default_name", DefaultName);
    }

    public static void Save()
    {
        PlayerPrefs.SetString("default_name", DefaultName);
    }

    /// <summary>
    /// Returns the table for whichever game type is selected at the time of the call, so GameType
    /// must be set before scores are added.
    /// </summary>
    public static ScoreTable getScoreTable()
    {
        return highScoreTables[(int)GameType];
    }

    public static int addScore(ScoreInstance score)
    {
        if (m_bInitialised == false)
        {
            Initialise();
        }
        ScoreTable table = getScoreTable();
        int hsIndex = table.addScore(score);
        // Only the table that changed is written back.
        table.SaveScores();
        return hsIndex;
    }

    public static void SaveScores()
    {
        foreach( ScoreTable table in highScoreTables)
        {
            table.SaveScores();
        }
    }

    public static void LoadVenue()
    {
        // BinChallenge is checked first, so its scene loads whatever Court is set to.
        if (Settings.GameType == GameTypes.BinChallenge)
        {
            Application.LoadLevel("Bins Scene");
        }
        else if (Settings.Court == Settings.Courts.Park)
        {
            Application.LoadLevel("Outdoor Scene");
        }
        else if (Settings.Court == Settings.Courts.Gym)
        {
            Application.LoadLevel("Indoor Scene");
        }
        else if (Settings.Court == Settings.Courts.Yard)
        {
            Application.LoadLevel("Yard Scene");
        }
    }
}
