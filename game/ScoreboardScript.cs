/*
 * In-game scoreboard. Each frame it reads time, shots, hoops and score from the game script and
 * writes them to GUI texts as two-digit fields. In Arcade and BinChallenge the shown total rolls
 * up toward the real score over several frames instead of jumping.
 */
using UnityEngine;

public class ScoreboardScript : MonoBehaviour {

    /////////////////////////////
    // Public Members
    /////////////////////////////
    public GUIText TotalScore;
    public GUIText Seconds;
    public GUIText Minutes;
    public GUIText Hoops;
    public GUIText Shots;
    public BaseGameScript GameScript;

    int gameScore = 0;

    /////////////////////////////
    // MonoBehaviour overrides
    /////////////////////////////
	void Start () {
        
	}
	
	void Update () {
        if (GameScript != null)
        {
            float fGameTime = GameScript.getGameTime();
            // Adding 0.99 before truncating rounds up, so 59.2 seconds becomes 60 and shows as
            // 01:00.
            int iSeconds = (int)(fGameTime + 0.99f);
            int iMinutes = iSeconds / 60;
            int iShotsTaken = GameScript.getShotsTaken(), iHoopsScored = GameScript.getHoopsScored();

            iSeconds -= iMinutes * 60;
            // Negative game time would give negative seconds, so they are clamped to 0.
            if (iSeconds < 0)
            {
                iSeconds = 0;
            }
            if (TotalScore != null)
            {
                if (Settings.GameType == Settings.GameTypes.Arcade || Settings.GameType == Settings.GameTypes.BinChallenge)
                {
                    int iTotalScore = GameScript.getTotalScore();
                    // A drop in the real score snaps the display down at once.
                    if (iTotalScore < gameScore)
                    {
                        gameScore = iTotalScore;
                    }
                    else
                    {
                        // Frames in about three seconds at the current frame rate: at 60 fps ticks
                        // is 180, so a gap of 36000 climbs 200 per frame.
                        int ticks = (int)(1.0f / Time.deltaTime);
                        ticks *= 3;
                        int diff = iTotalScore - gameScore;
                        int step = diff / ticks;
                        // Small steps are raised so the roll-up finishes: gaps over 100 move at
                        // least 100 per frame, and gaps of 100 or less close in one frame.
                        if (step < 100 && diff > 100)
                        {
                            step = 100;
                        }
                        else if (step < 100 && diff > 0)
                        {
                            step = diff;
                        }
                        gameScore += step;
                    }
                    TotalScore.text = gameScore.ToString();
                }
                else if (Settings.GameType == Settings.GameTypes.Traditional)
                {
                    // Only argument {1}, the round's fixed total, is shown; shots taken are not.
                    TotalScore.text = string.Format("SHOTS {1:00}", iShotsTaken, Settings.shotsTraditional);
                }
            }
            if (Minutes != null)
            {
                Minutes.text = string.Format("{0:00}", iMinutes);
            }
            if (Seconds != null)
            {
                Seconds.text = string.Format("{0:00}", iSeconds);
            }
            if (Shots != null)
            {
                Shots.text = string.Format("{0:00}", iShotsTaken);
            }
            if (Hoops != null)
            {
                Hoops.text = string.Format("{0:00}", iHoopsScored);
            }
        }
	}
}
