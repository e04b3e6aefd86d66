/*
 * Drives the post-game score screen. Awake picks the first panel from the trial flag and a stored
 * rated preference. Start takes the ScoreInstance the game left in displayScore, names it after
 * the current profile, enters it into the high-score table and fills the text meshes. Menu
 * handlers move between panels, open store pages and queue a one-time share of the result.
 */
using UnityEngine;

public class ScoreMenusScript : MonoBehaviour 
{	
	public Game_Script gameScript;
	public TextMesh scoreText;
	public TextMesh shotsText;
	public TextMesh hoopsText;
	public TextMesh percentageText;
	public TextMesh timeText;
	public TextMesh rankText;
	public TextMesh ratingText;
	public HiScoreTable hiScores;
	public TextMesh gameTypeText;
	
	/// <summary>
	/// Ten labels, indexed by the 0 to 9 rating computed in updateText.
	/// </summary>
	string[] Ratings = {"Fail Snail", "Lame", "Has Been", "Poor", "Average", "Amateur", "Good", "Pro", "Star", "Superstar"};
	
	/// <summary>
	/// Set by BaseGameScript.updateFinalScore; null when no finished game has supplied a score.
	/// </summary>
	public static ScoreInstance displayScore = null;
	bool bScoreShared;
	
	/// <summary>
	/// -1 means no table position; otherwise this is a 0-based rank.
	/// </summary>
	int m_Rank = -1;
	
	 
	void Awake()
	{
		FrontEndPanelManager panelManager = GetComponentInChildren<FrontEndPanelManager>();
		if(panelManager != null)
		{
			if(Globals.trialVersion == true)
			{
				panelManager.setStartPanel("Purchase");
			}
			else
			{
				int rated = 0;
				// A stored value of 1 means the player has already passed the rate prompt, so the
				// score panel comes first.
				rated = PlayerPrefs.GetInt("rated",rated);			
				if(rated == 1)
				{
					panelManager.setStartPanel("ScorePanel");
				}
				else
				{
					panelManager.setStartPanel("RatePanel");
				}
			}
			
		}
	}
	
	void Start () 
	{
			
		bScoreShared = false;
			
		if(displayScore != null)
		{	
			// set all the text mesh settings depending on score
			updateText(displayScore);
			// set the name to that of the current user
			
			if(UserProfile.current != null)
			{
				displayScore.Name = UserProfile.current.name;
			}
			else
			{
				displayScore.Name = "Unknown";
			}
			
			// The first updateText ran with m_Rank at -1, so the rank shows as a dash until
			// setScore fills it in.
			m_Rank = setScore(displayScore);
			
			displayScore.postScore();
			
			// Only ranks 0 to 19 get the name written back into the saved table and shown again.
			if(m_Rank >= 0 && m_Rank < 20)
			{
				ScoreTable table = Settings.getScoreTable();
				table.Scores[m_Rank].Name = displayScore.Name;
				table.SaveScores();
				updateText(displayScore);
			}
			
		}
		
		if(gameTypeText != null)
		{
			if(Settings.GameType == Settings.GameTypes.BinChallenge)
			{
				gameTypeText.text = "BINS";
			}
			else
			{
				gameTypeText.text = "HOOPS";
			}
		}
	}
	
	
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("FrontEnd Scene");
		}
	}
	
	void OnHiScores(FrontEndItem item)
	{
		item.gotoPanel("HiScores");
	}
	
	void OnBack(FrontEndItem item)
	{
		item.goBack();
	}
	
	void OnPlayAgain(FrontEndItem item)
	{
		Settings.LoadVenue();
	}
	
	void OnQuit(FrontEndItem item)
	{
		Application.LoadLevel("FrontEnd Scene");
	}
	
	void OnPurchaseContinue(FrontEndItem item)
	{
		int rated = 0;
		// Same rated check as Awake, for trial players leaving the purchase panel.
		rated = PlayerPrefs.GetInt("rated",rated);			
	
		if(rated == 1)
		{
			item.gotoPanel("ScorePanel");
		}
		else
		{
			item.gotoPanel("RatePanel");
		}
	
	}
	
	void OnRateContinue(FrontEndItem item)
	{
		item.gotoPanel("ScorePanel");
	}
	
	void OnBuy(FrontEndItem item)
	{
		// open buy page in here
		Application.OpenURL("https://market.android.com/details?id=meldelix.com.dunkadelic");
	}
	
	void OnSellScreen(FrontEndItem item)
	{
		// open buy page located in device in here
		Application.OpenURL("https://market.android.com/details?id=meldelix.com.dunkadelic");
	}
	
	
	void OnRateScreen(FrontEndItem item)
	{
		gotoRate(item);
	}
	
	
	void OnRate(FrontEndItem item)
	{
		gotoRate(item);
	}
	
	void gotoRate(FrontEndItem item)
	{
		
		// open rate game page in here
		if(Globals.trialVersion == true)
		{
			Application.OpenURL("https://market.android.com/details?id=meldelix.com.dunkadelic_trial");
		}
		else
		{
			Application.OpenURL("https://market.android.com/details?id=meldelix.com.dunkadelic");
		}
		
		
	
		// Marks the game as rated, so Awake and OnPurchaseContinue skip the rate panel from now
		// on.
		PlayerPrefs.SetInt("rated",1);
		
		item.gotoPanel("ScorePanel");
	}
	
	public int setScore(ScoreInstance score)
	{
		m_Rank = Settings.addScore(score);
		// updateText reads the rank just stored in m_Rank.
		updateText(score);
	
		return m_Rank;
	}
	
	void updateText(ScoreInstance score)
	{
		
		// save current rank
		int cachedRank = m_Rank;
		
		if(scoreText != null)
		{
			if(Settings.GameType == Settings.GameTypes.Arcade ||  Settings.GameType == Settings.GameTypes.BinChallenge)
			{
				scoreText.text = score.ArcadeScore.ToString();
			}
			else if(Settings.GameType == Settings.GameTypes.Traditional)
			{
				// Traditional and Marathon show hoops scored over that mode's shot count.
				scoreText.text = string.Format("{0}/{1}",score.HoopsScored,Settings.shotsTraditional);
			}
			else if(Settings.GameType == Settings.GameTypes.Marathon)
			{
				scoreText.text = string.Format("{0}/{1}",score.HoopsScored,Settings.shotsMarathon);
			}
		}
		if(shotsText != null)
		{
			shotsText.text = score.ShotsTaken.ToString();
		}
		if(hoopsText != null)
		{
			hoopsText.text = score.HoopsScored.ToString();
		}
		if(percentageText != null)
		{
			percentageText.text = score.getPercentage().ToString() + "%";
		}
		if(timeText != null)
		{
			timeText.text = string.Format("{0:00.00}",score.TimeTaken);
		}
		if(ratingText != null)
		{
			
			// Arcade and Bin Challenge keep the default of 45 shots as a full game.
			float divisor = 45f;
			
			if(Settings.GameType == Settings.GameTypes.Arcade)
			{
				divisor = 45f;
			}
			else if(Settings.GameType == Settings.GameTypes.Traditional)
			{
				divisor = Settings.shotsTraditional;
			}
			else if(Settings.GameType == Settings.GameTypes.Marathon)
			{
				divisor = Settings.shotsMarathon;
			}
			
			
			float shotsRatio =score.ShotsTaken / divisor;
			
			if(shotsRatio > 1.0f)
			{
				shotsRatio = 1.0f;
			}
			// Rating is percentage times shot ratio divided by 10, clamped to 0 to 9. For example,
			// 30 of 45 shots at 60% gives 60 x 0.667 / 10 = 4, Average, while a full 45 shots at
			// 60% gives 6, Good.
			float ratingValue = (score.getPercentage() * shotsRatio) / 10f;
			
			int rating = Mathf.Clamp((int)ratingValue,0,9);
			
			ratingText.text = Ratings[rating];
		
		}
		if(rankText != null)
		{
			if(cachedRank < 0)
			{
				rankText.text = "-";
			}
			else
			{
				// The rank is shown 1-based.
				rankText.text = (cachedRank + 1).ToString();	
			}
		}
		
		ScoreTable table = Settings.getScoreTable();
		if(table != null && hiScores != null)
		{
			// setTable receives the table from index 0 together with the rank, which is -1 when
			// the score is unranked.
			hiScores.setTable(table,0,cachedRank);
		}
		
	}
	
	void OnFBShare(FrontEndItem item)
	{
		// One share per visit to this screen; Start clears the flag.
		if(bScoreShared == true)
		{
			return;
		}
		
		// Does nothing if the scene has no object carrying the share wrapper component.
		GameObject fbGameObject = GameObject.Find("Facebook");
		FacebookWrapper FBWrapper = (fbGameObject != null) ? fbGameObject.GetComponent<FacebookWrapper>() : null;
		if(FBWrapper == null)
		{
		
			return;
		}
		
		// Both stay empty when no branch below matches.
		string url = string.Empty;
		string message = string.Empty;
		// select the image
		
		
		
			if(Settings.GameType == Settings.GameTypes.BinChallenge)
			{
					url = "http://www.meldelix.com/resources/bins3.png";
				
			}
			else if(Settings.Court == Settings.Courts.Gym)
			{
					url = "http://www.meldelix.com/resources/gym3.png";
				
			}
			else if(Settings.Court == Settings.Courts.Yard)
			{
					url = "http://www.meldelix.com/resources/yard3.png";
				
			}
			else if(Settings.Court == Settings.Courts.Park)
			{
					url = "http://www.meldelix.com/resources/park2.png";
				
			}

		// Stays -1 unless the mode is Arcade, the only mode whose points are passed on as a score.
		int score = -1;
		
		if(Settings.GameType == Settings.GameTypes.BinChallenge)
		{
			message = "Scored " + displayScore.ArcadeScore.ToString() +" points playing Has Bins.";
		}
		else
		{
		
			if(Settings.GameType == Settings.GameTypes.Arcade)
			{
				message = "Scored " + displayScore.ArcadeScore.ToString() +" points playing Arcade mode";
				score = displayScore.ArcadeScore;
			}
			else if(Settings.GameType == Settings.GameTypes.Traditional)
			{
				message = "Scored " + displayScore.HoopsScored.ToString() + " Hoops out of 25 Shots";
			}
			
			if(Settings.SkillLevel == Settings.SkillLevels.Beginner)
			{
				message += " on Beginner level.";
			}
			else if(Settings.SkillLevel == Settings.SkillLevels.Amateur)
			{
				message += " on Amateur level.";
			}
			else if(Settings.SkillLevel == Settings.SkillLevels.Pro)
			{
				message += " on Pro level.";
			}
		}
		
		// The pending data is stored before the login check, so both branches use the same
		// message, image and score.
		FBWrapper.pendingScore = score;
		FBWrapper.pendingMessage = message;
		FBWrapper.pendingImageUrl = url;
		
		if(FBWrapper.isLoggedIn() == false)
		{
			FBWrapper.login();
		}
		else
		{
			FBWrapper.processPending();
		}
		
		bScoreShared = true;
		// Hides the item that was pressed.
		item.gameObject.SetActiveRecursively(false);
	}
}
