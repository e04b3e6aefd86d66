/*
 * Main-menu callbacks that set the game type in Settings and open the next panel, plus options,
 * rating and social pages. Most modes go on to the level menu, while the bin challenge fixes the
 * court and skill level itself and skips ahead to the pre-game panel.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnPlayArcade(FrontEndItem item)
    {
        Settings.GameType = Settings.GameTypes.Arcade;
        item.gotoPanel("LevelMenu");
    }

    void OnPlayTraditional(FrontEndItem item)
    {
        Settings.GameType = Settings.GameTypes.Traditional;
        item.gotoPanel("LevelMenu");
    }

    /// <summary>
    /// Court and skill are fixed here because this path bypasses the level and arena menus that
    /// would otherwise set them.
    /// </summary>
    void OnPlayHasBins(FrontEndItem item)
    {
        Settings.GameType = Settings.GameTypes.BinChallenge;
        Settings.Court = Settings.Courts.Gym;
        Settings.SkillLevel = Settings.SkillLevels.Amateur;
        item.gotoPanel("PreGameMenu");
    }

    void OnPlayMarathon(FrontEndItem item)
    {
        Settings.GameType = Settings.GameTypes.Marathon;
        item.gotoPanel("LevelMenu");
    }

    void OnOptions(FrontEndItem item)
    {
        item.gotoPanel("OptionsMenu");
    }

    void OnRate(FrontEndItem item)
    {
        // The store page opened depends on whether the trial build is running.
        if (Globals.trialVersion)
        {
            Application.OpenURL("https://market.android.com/details?id=YOUR_TRIAL_APP_ID");
        }
        else
        {
            Application.OpenURL("https://market.android.com/details?id=YOUR_APP_ID");
        }
    }

    void OnQuit(FrontEndItem item)
    {
    }

    void OnTestPress(FrontEndItem item)
    {
    }

    void OnLike(FrontEndItem item)
    {
        Application.OpenURL("http://m.facebook.com/pages/Basketball-Dunkadelic/YOUR_PAGE_ID");
    }
}
