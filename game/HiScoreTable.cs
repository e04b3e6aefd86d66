/*
 * Fills a fixed set of on-screen score rows from one of three sources: the local ScoreTable from
 * Settings, pages of ten fetched from an online score service, or a friends list. displayScores
 * selects the source, and updateTable, ToggleScores and changeGameType route to PhoneScores,
 * OnLineScores or FriendsScores, which clear the rows and refill them through setTable or
 * setScores. Online fetches run as coroutines and hold bGettingScores while busy, which makes the
 * paging and switching methods ignore input and makes Update show the progress icon. Each source
 * keeps its own paging position: startIndex, onlineFirstScore or friendsFirstScore.
 */
using System.Collections;
using UnityEngine;

public class HiScoreTable : MonoBehaviour {

    public HiScoreItemScript tableTitle;
    public HiScoreItemScript[] scoreItems;
    public Material titleMaterial;
    public Material itemMaterial;
    public Material highlightMaterial;
    public Material onlineMaterial;
    public Material phoneMaterial;
    public Material friendsMaterial;
    public FacebookWrapper facebook;
    public PlaneMesh tableIcon;
    public GameObject progressIcon;
    /// <summary>
    /// Cached friends list; null means not yet fetched, which FriendsScores treats as the cue to
    /// start a fetch.
    /// </summary>
    private HiScoreData[] friendsScores;

    
    public enum DisplayScores
    {
        Phone,
        Global,
        Friends
    }

    /// <summary>
    /// Filled in Awake with the title, item and highlight materials, in that order.
    /// </summary>
    Material[] materials = new Material[3];
    private ScoreTable scoreTable;
    /// <summary>
    /// Row index of the first local score shown; Up, Down and Toggle keep it at 0 or 10.
    /// </summary>
    private int startIndex;
    /// <summary>
    /// Zero-based row drawn with the highlight material; -1 matches no row.
    /// </summary>
    private int highlightIndex = -1;
    /// <summary>
    /// Zero-based rank of the first online score on the current page, replaced by the value read
    /// back after each fetch.
    /// </summary>
    private int onlineFirstScore = -1;
    /// <summary>
    /// Total online scores reported after a fetch; Reset sets it to -1, so Down cannot page online
    /// until a fetch reports a count.
    /// </summary>
    private int onlineTotalScores = 0;
    private int friendsFirstScore = -1;
    /// <summary>
    /// Zero-based rank of the current profile's online score, used as the highlight; -1 means none.
    /// </summary>
    private int profileScorePosition = -1;
    /// <summary>
    /// Public so other scripts can read the active source, but hidden in the Inspector; Reset sets
    /// it to Phone.
    /// </summary>
    [HideInInspector]
    public DisplayScores displayScores;
    /// <summary>
    /// True while a coroutine is fetching. Update mirrors it on the progress icon, and Up, Down,
    /// ToggleScores and changeGameType refuse to act while it is set.
    /// </summary>
    private bool bGettingScores;

	void Awake()
	{
        materials[0] = titleMaterial;
        materials[1] = itemMaterial;
        materials[2] = highlightMaterial;

        // Make sure score items ok.
        if (tableTitle != null && scoreItems != null && scoreItems[0] != null)
        {
            // Empty slots in scoreItems are filled with copies of the first row, spaced by the gap
            // between the title and the first row. With the title at y=0 and row 0 at y=-1, slot 2
            // is placed at y=-3.
            Vector3 direction = scoreItems[0].transform.position - tableTitle.transform.position;
            Vector3 position = scoreItems[0].transform.position;
            for (int i = 0; i < scoreItems.Length; i++)
            {
                if (scoreItems[i] == null)
                {
                    scoreItems[i] = (HiScoreItemScript)Instantiate(scoreItems[0]);
                    scoreItems[i].transform.position = position;
                    // Copies share the first row's parent, so they move with the table.
                    scoreItems[i].transform.parent = scoreItems[0].transform.parent;
                }
                position += direction;
            }
        }
	}
	
	// Use this for initialization
	void Start ()
	{
        Reset();
    }

    /// <summary>
    /// Returns to the local table with paging and profile state cleared, then redraws; called from
    /// Start and from the high-score panel on entry.
    /// </summary>
    public void Reset()
    {

        bGettingScores = false;
        displayScores = DisplayScores.Phone;
        if (progressIcon != null)
        {
            progressIcon.SetActiveRecursively(false);
        }
        onlineTotalScores = -1;
        onlineFirstScore = 0;
        friendsFirstScore = 0;
        profileScorePosition = -1;
        friendsScores = null;
        // displayScores is now Phone, so updateTable goes straight to PhoneScores.
        updateTable();
    }
	
	// Update is called once per frame
	void Update ()
	{
        // Show/Hide the waiting icon and icon
        if (progressIcon != null)
        {
            progressIcon.SetActiveRecursively(bGettingScores);
        }
        if (tableIcon != null)
        {
            // These are independent checks, but only the one matching displayScores can pass, so
            // at most one material is set per frame.
            if (displayScores == DisplayScores.Phone && phoneMaterial != null)
            {
                tableIcon.renderer.material = phoneMaterial;
            }
            if (displayScores == DisplayScores.Global && onlineMaterial != null)
            {
                tableIcon.renderer.material = onlineMaterial;
            }
            if (displayScores == DisplayScores.Friends && friendsMaterial != null)
            {
                tableIcon.renderer.material = friendsMaterial;
            }
        }
        if (tableTitle != null)
        {
            // The title shows the source's enum name, and the column header is S in Traditional
            // mode and % otherwise.
            tableTitle.scoreName.text = displayScores.ToString();
            if (Settings.GameType == Settings.GameTypes.Traditional) { tableTitle.scorePerc.text = "S"; }
            else { tableTitle.scorePerc.text = "%"; }
        }
	}

    /// <summary>
    /// Flips between the local and online sources, and from Friends goes back to local. The switch
    /// to online passes true, so the current profile's name and device id go with the request.
    /// </summary>
    public void ToggleScores()
    {
        if (bGettingScores)
        {
            // busy getting scores
        }
        else if (displayScores == DisplayScores.Phone)
        {
            OnLineScores(true);
        }
        else if (displayScores == DisplayScores.Global)
        {
            PhoneScores();
        }
        else if (displayScores == DisplayScores.Friends)
        {
            PhoneScores();
        }
    }

    /// <summary>
    /// Cycles the game type Arcade to Traditional to BinChallenge and back to Arcade, then
    /// refreshes the table; returns false without change while a fetch runs. Marathon is not in the
    /// cycle, so if it is set the type stays as it is but the table is still refreshed.
    /// </summary>
    public bool changeGameType()
    {
        if (bGettingScores)
        {
            return false;
        }
        else if (Settings.GameType == Settings.GameTypes.Arcade)
        {
            Settings.GameType = Settings.GameTypes.Traditional;
            // Friends falls back to the local table when moving into Traditional or BinChallenge.
            if (displayScores == DisplayScores.Friends)
            {
                PhoneScores();
            }
        }
        else if (Settings.GameType == Settings.GameTypes.Traditional)
        {
            Settings.GameType = Settings.GameTypes.BinChallenge;
            if (displayScores == DisplayScores.Friends)
            {
                PhoneScores();
            }
        }
        else if (Settings.GameType == Settings.GameTypes.BinChallenge)
        {
            Settings.GameType = Settings.GameTypes.Arcade;
        }
        // force an update
        updateTable(true);
        return true;
    }

    public void updateTable()
    {
        updateTable(false);
    }

    /// <summary>
    /// Re-reads the local ScoreTable from Settings each time, then redraws from whichever source is
    /// active.
    /// </summary>
    public void updateTable(bool bJumpToProfile)
    {
        scoreTable = Settings.getScoreTable();
        if (displayScores == DisplayScores.Phone)
        {
            PhoneScores();
        }
        else if (displayScores == DisplayScores.Global)
        {
            OnLineScores(bJumpToProfile);
        }
        else if (displayScores == DisplayScores.Friends)
        {
            FriendsScores();
        }
    }

    /// <summary>
    /// The source switches to online at once, so the title changes before the coroutine's data
    /// arrives.
    /// </summary>
    public void OnLineScores(bool bJumpToProfile)
    {
        displayScores = DisplayScores.Global;
        StartCoroutine(getOnLineScores(bJumpToProfile));
    }

    public void PhoneScores()
    {
        clearTable();
        displayScores = DisplayScores.Phone;
        bGettingScores = false;
        // Uses the paging and highlight last stored by setTable, so coming back from another
        // source keeps the local page.
        setTable(scoreTable, startIndex, highlightIndex);
    }

    public void FriendsScores()
    {
        clearTable();
        displayScores = DisplayScores.Friends;
        bGettingScores = false;
        // When no list is cached a fetch is started, but setScores still runs at once; with a null
        // list it only sets the title material and leaves the rows cleared.
        if (friendsScores == null)
        {
            StartCoroutine(getFriendsScores());
        }
        setScores(friendsScores, friendsFirstScore, -1);
    }

    IEnumerator getFriendsScores()
    {
        bGettingScores = true;
        yield return new WaitForEndOfFrame();
        if (facebook != null)
        {
            FacebookScores scores = facebook.getFriendScores();
            yield return scores;
        }
        bGettingScores = false;
    }

    IEnumerator getOnLineScores(bool bJumpToProfile)
    {
        // The busy flag is set at once, then the table is cleared and a frame passes.
        bGettingScores = true;
        clearTable();
        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        WWW www = null;
        // The profile name and device id go with the request only when jumping to the profile and
        // a profile is selected; otherwise both are null.
        string profile = bJumpToProfile && UserProfile.current != null ? UserProfile.current.name : null;
        string device = bJumpToProfile && UserProfile.current != null ? SystemInfo.deviceUniqueIdentifier : null;
        // Each game type maps to a board name. Marathon maps to none, leaving www null, so nothing
        // is fetched and only the busy flag is cleared.
        if (Settings.GameType == Settings.GameTypes.Arcade)
        {
            // Asks for 10 scores starting at the zero-based rank onlineFirstScore.
            www = HiScoreData.getScoresWWW("Dunkadelic", "Arcade", onlineFirstScore, 10, profile, device);
        } 
        else if (Settings.GameType == Settings.GameTypes.Traditional)
        {
            www = HiScoreData.getScoresWWW("Dunkadelic", "Traditional", onlineFirstScore, 10, profile, device);
        }
        else if (Settings.GameType == Settings.GameTypes.BinChallenge) 
        {
            www = HiScoreData.getScoresWWW("Dunkadelic", "HasBins", onlineFirstScore, 10, profile, device);
        }
        if (www != null)
        {
            // Yielding the WWW suspends the coroutine until the download finishes.
            yield return www;
            HiScoreData[] scores = HiScoreData.parseScores(www);

            // Totals are read from static fields of HiScoreData after parsing, and the first rank
            // read back replaces the one requested.
            onlineTotalScores = HiScoreData.totalScores;
            onlineFirstScore = HiScoreData.firstScore;

            // A new jump forgets the old highlight; a plain page change keeps it unless the reply
            // carries a new position.
            if (bJumpToProfile) 
            {
                profileScorePosition = -1;
            }

            if (HiScoreData.profileScore != -1) 
            {
                profileScorePosition = HiScoreData.profileScore;
            }

            setScores(scores, onlineFirstScore, profileScorePosition);
        }
        bGettingScores = false;
    }

    /// <summary>
    /// Pages back by ten in the active source and is ignored while fetching. Online paging starts a
    /// new fetch without the profile jump.
    /// </summary>
    public void Up()
    {
        if (bGettingScores)
        {
            return;
        }
        if (displayScores == DisplayScores.Phone)
        {
            if (startIndex > 0)
            {
                // From 10 this returns to 0; at 0 nothing happens.
                startIndex -= 10;
                setTable(scoreTable, startIndex, highlightIndex);
            }
        }
        else if (displayScores == DisplayScores.Global)
        {
            // With onlineFirstScore at 25, Up goes to 15; at 5 the test fails and the page stays.
            if (onlineFirstScore >= 10)
            {
                onlineFirstScore -= 10;
                OnLineScores(false);
            }
        }
        else if (displayScores == DisplayScores.Friends)
        {
            if (friendsScores != null && friendsFirstScore >= 10)
            {
                friendsFirstScore -= 10;
                FriendsScores();
            }
        }
    }

    /// <summary>
    /// Pages forward by ten. Online, the next page is fetched only if it starts below the reported
    /// total: at first score 20 with 31 in total, 30 &lt; 31 so it moves to 30; with 30 in total it
    /// stops.
    /// </summary>
    public void Down()
    {
        if (bGettingScores)
        {
            return;
        }
        if (displayScores == DisplayScores.Phone)
        {
            // Moves from 0 to 10; at 10 the test fails, so the local table has two pages.
            if (startIndex <= 0)
            {
                startIndex += 10;
                setTable(scoreTable, startIndex, highlightIndex);
            }
        }
        else if (displayScores == DisplayScores.Global)
        {
            if (onlineFirstScore + 10< onlineTotalScores)
            {
                onlineFirstScore += 10;
                OnLineScores(false);
            }
        }
        else if (displayScores == DisplayScores.Friends)
        {
            // The same rule, applied to the length of the cached friends list.
            if (friendsScores != null && friendsFirstScore + 10 < friendsScores.Length)
            {
                friendsFirstScore += 10;
                FriendsScores();
            }
        }
    }

    /// <summary>
    /// Swaps the local table between its first and second page of ten, whichever source is active;
    /// does nothing before a table is loaded.
    /// </summary>
    public void Toggle()
    {
        if (scoreTable != null)
        {
            if (startIndex == 0)
            {
                startIndex = 10;
            }
            else
            {
                startIndex = 0;
            }
            setTable(scoreTable, startIndex, highlightIndex);
        }
    }

    /// <summary>
    /// Blanks every text field on every row but leaves materials and skill levels as they were.
    /// </summary>
    private void clearTable()
    {
        foreach (HiScoreItemScript scoreItem in scoreItems)
        {
            if (scoreItem.scorePos != null)
            {
                scoreItem.scorePos.text = string.Empty;
            }
            if (scoreItem.scoreName != null)
            {
                scoreItem.scoreName.text = string.Empty;
            }
            if (scoreItem.scorePerc != null)
            {
                scoreItem.scorePerc.text = string.Empty;
            }
            if (scoreItem.scoreScore != null)
            {
                scoreItem.scoreScore.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Fills every row from the local table starting at index, numbering rows from index+1, and
    /// draws the row whose index equals highlight with the highlight material. Each row reads
    /// Scores[index], so the table needs at least index plus scoreItems.Length entries.
    /// </summary>
    public void setTable(ScoreTable table, int index, int highlight)
    {
        // Stored so PhoneScores and Toggle can redraw the same view later.
        startIndex = index;
        highlightIndex = highlight;
        scoreTable = table;
        if (tableTitle != null)
        {
            tableTitle.setMaterial(titleMaterial);
        }
        if (table == null)
        {
            clearTable();
            return;
        }
        foreach (HiScoreItemScript scoreItem in scoreItems)
        {
            scoreItem.setMaterial(itemMaterial);
            if (scoreItem.scorePos != null)
            {
                scoreItem.scorePos.text = (index + 1).ToString();
            }
            if (scoreItem.scoreName != null)
            {
                scoreItem.scoreName.text = table.Scores[index].Name;
            }
            // The middle column follows the current Settings game type, while the score column
            // below follows the table's own type.
            if (Settings.GameType == Settings.GameTypes.Arcade)
            {
                if (scoreItem.scorePerc != null)
                {
                    scoreItem.scorePerc.text = table.Scores[index].getPercentage().ToString() + "%";
                }
            }
            else if (Settings.GameType == Settings.GameTypes.Traditional)
            {
                if (scoreItem.scorePerc != null)
                {
                    scoreItem.scorePerc.text = table.Scores[index].TimeTaken.ToString("0.0");
                }
            }
            else
            {
                if (scoreItem.scorePerc != null)
                {
                    scoreItem.scorePerc.text = "-";
                }
            }
            if (scoreItem.scoreScore != null)
            {
                if (table.GameType == Settings.GameTypes.Arcade)
                {
                    scoreItem.scoreScore.text = table.Scores[index].ArcadeScore.ToString();
                }
                else if (table.GameType == Settings.GameTypes.BinChallenge)
                {
                    scoreItem.scoreScore.text = table.Scores[index].ArcadeScore.ToString();
                }
                else if (table.GameType == Settings.GameTypes.Traditional)
                {
                    // Hoops over the fixed shot count, zero-padded to two digits: 18 hoops with a
                    // shot count of 25 reads 18/25.
                    scoreItem.scoreScore.text = string.Format("{0}/{1:00}", table.Scores[index].HoopsScored, Settings.shotsTraditional);
                }
                else if (table.GameType == Settings.GameTypes.Marathon)
                {
                    scoreItem.scoreScore.text = string.Format("{0}/{1:00}", table.Scores[index].HoopsScored, Settings.shotsMarathon);
                }
            }
            scoreItem.setLevel((int)table.Scores[index].SkillLevel);
            if (index == highlight)
            {
                scoreItem.setMaterial(highlightMaterial);
            }
            // index advances with the rows, so row n shows score startIndex + n.
            index++;
        }
    }

    /// <summary>
    /// Fills rows from a downloaded page, numbering from index+1 and highlighting the row whose
    /// rank equals highlight. It stops at the last row or the last score, whichever comes first,
    /// and leaves any rows past the scores as the caller left them.
    /// </summary>
    public void setScores(HiScoreData[] scores, int index, int highlight)
    {
        Settings.GameTypes gameType = Settings.GameType;
        if (tableTitle != null)
        {
            tableTitle.setMaterial(titleMaterial);
        }
        if (scores == null)
        {
            return;
        }
        int i = 0;
        foreach(HiScoreData score in scores)
        {
            HiScoreItemScript scoreItem = scoreItems[i];
            // The low byte of the packed data field holds the skill level: data 0x0102 gives level
            // 2.
            Settings.SkillLevels skillLevel = (Settings.SkillLevels)(score.data & 0xFF);
            scoreItem.setMaterial(itemMaterial);
            if (scoreItem.scorePos != null)
            {
                scoreItem.scorePos.text = (index + 1).ToString();
            }
            if (scoreItem.scoreName != null)
            {
                scoreItem.scoreName.text = score.name;
            }
            if (Settings.GameType == Settings.GameTypes.Arcade)
            {
                if (scoreItem.scorePerc != null)
                {
                    scoreItem.scorePerc.text = score.score3.ToString() + "%";
                }
            }
            else if (Settings.GameType == Settings.GameTypes.Traditional)
            {
                // score1 holds milliseconds: 12345 becomes 12.345, shown as 12.3.
                float time = ((float)score.score1) / 1000.0f; 
                if (scoreItem.scorePerc != null)
                {
                    scoreItem.scorePerc.text = time.ToString("0.0");
                }
            }
            else
            {
                if (scoreItem.scorePerc != null)
                {
                    scoreItem.scorePerc.text = "-";
                }
            }
            if (scoreItem.scoreScore != null)
            {
                if (gameType == Settings.GameTypes.Arcade)
                {
                    scoreItem.scoreScore.text = score.score0.ToString();
                }
                else if (gameType == Settings.GameTypes.BinChallenge)
                {
                    scoreItem.scoreScore.text = score.score0.ToString();
                }
                else if (gameType == Settings.GameTypes.Traditional)
                {
                    scoreItem.scoreScore.text = string.Format("{0}/{1:00}", score.score0, Settings.shotsTraditional);
                }
                else if (gameType == Settings.GameTypes.Marathon)
                {
                    scoreItem.scoreScore.text = string.Format("{0}/{1:00}", score.score0, Settings.shotsMarathon);
                }
            }
            scoreItem.setLevel((int)skillLevel);
            if (index == highlight)
            {
                scoreItem.setMaterial(highlightMaterial);
            }
            index++;
            i++;
            // Pages longer than the row count are cut off here.
            if (i >= scoreItems.Length)
            {
                break;
            }
        }
    }
}
