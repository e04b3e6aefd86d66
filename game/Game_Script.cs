/*
 * Runs a basketball shooting game as a state machine whose states are nested classes that act on
 * the owning script: tap to start, count in, start, take throw, watch, rotate the shot direction,
 * end of game and show scores. Balls come from a pool built in Start, are handed out by a circular
 * search, and are tracked in spawn order with at most MaxBalls live at once. Balls report each
 * result through updateScore, which extends or closes scoring runs, moves a 1 to 10 multiplier and
 * can start timed hoop power-ups. UpdateLogic ticks the state machine and then, while a game is in
 * progress, advances the game timer, hoop scale and blocker rotation. The states share working
 * fields on the owner, such as m_fShotDelay, m_fTimer and the shot direction index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Game_Script : BaseGameScript
{
	/// <summary>
	/// Created in Awake and owned by this script; every state change in the nested states goes
	/// through it.
	/// </summary>
	private GameStateMachine stateMachine;

	// Object link and tweaking variables
	public CourtScript currentCourt;
	public UnityEngine.Camera MainCamera;
	public PauseMenuScript pauseMenu;
	public UnityEngine.GameObject BallPrefab;
	public PowerBarScript powerBar;
	public UnityEngine.GameObject ScoreItemPrefab;
	public UnityEngine.GameObject ShotRotator;

	/// <summary>
	/// Whole seconds left on the Traditional timer at which a tick sound starts playing once per
	/// second crossed.
	/// </summary>
	public int countDownTime = 5;
	/// <summary>
	/// Throws taken from one direction before Watch hands over to RotateCamera, if the level is not
	/// Beginnner and a ShotRotator is set.
	/// </summary>
	public int shotsPerDirection = 3;
	/// <summary>
	/// In Traditional games each new ball gets a power-up with a chance of 1 in powerUpFreq, so 10
	/// gives one ball in ten on average.
	/// </summary>
	public int powerUpFreq = 10;
	/// <summary>
	/// Seconds that a fire, magic or simplify hoop effect lasts before updateHoopEffect clears it.
	/// </summary>
	public float powerUpDuration = 5.0f;

	public UnityEngine.GameObject hoopFire;
	public UnityEngine.GameObject hoopMagic;
	public UnityEngine.GameObject Blockers;
	public TrackObject ballFire;
	public TrackObject ballMagic;
	public TrackObject ballTime;
	public TrackObject ballSimplify;
	public CountDown countDown;

	public UnityEngine.AudioClip startOfGameSound;
	public UnityEngine.AudioClip endOfGameSound;
	public UnityEngine.AudioClip countDownSound;
	public UnityEngine.AudioClip powerUpSuccess;
	public UnityEngine.AudioClip powerUpFail;
	public UnityEngine.AudioClip powerUpAward;

	/// <summary>
	/// The in-scene level; it sets the spawn offset and whether the shot direction rotates. The
	/// skill checks elsewhere read Settings.SkillLevel instead.
	/// </summary>
	public enum tGameLevel
	{
		Beginnner,
		Amateur,
		Pro,
		NBAPro
	}

	// Script adjusting variables
	public tGameLevel GameLevel = tGameLevel.Amateur;
	/// <summary>
	/// Degrees per second that RotateCamera may turn the shot rotator.
	/// </summary>
	public float RotationSpeed = 180;
	/// <summary>
	/// Base points for a basket, before the skill bonus, the multiplier and the fire doubling.
	/// </summary>
	public int HoopScore = 1000;
	public float GameTime = 90.0f;
	/// <summary>
	/// Cap on live balls; the oldest is removed when a new one would exceed it, and the pool holds
	/// twice this many.
	/// </summary>
	public int MaxBalls = 5;
	/// <summary>
	/// Seconds Watch waits after a throw before moving to the next throw or rotation.
	/// </summary>
	public float TimeBetweenShots = 0.2f;

	private BasketBall_Script activeBallScript = null; // we only have one ball so we'll keep seperate track of it for now, need to think of a better way to reference it.
	private int m_nMisses = 0;

	/// <summary>
	/// A streak of baskets in a row, where the nth basket adds n times its value. With a value of
	/// 1250, three baskets add 1250, 2500 and 3750, giving m_Score 7500.
	/// </summary>
	public class ScoringRun
	{
		public ScoringRun()
		{
			m_nShots = 0;
			m_Score = 0;
		}

		public int addScore(int score_value)
		{
			int score_to_add = 0;
			
			m_nShots++;
			score_to_add = m_nShots*score_value;		
			m_Score += score_to_add;
			
			return score_to_add;
		}

		public int m_nShots = 0;
		public int m_Score = 0;
	};
	/// <summary>
	/// Finished streaks; a streak is closed and stored on a miss or at the end of the game.
	/// </summary>
	private List<ScoringRun> m_ScoringRuns = new List<ScoringRun>();
	private ScoringRun m_CurrentRun = null;
	
	/// <summary>
	/// Ranges from 1 to 10: each basket raises it by one and each miss lowers it by one.
	/// </summary>
	private int m_ScoreMultiplier = 1;
	/// <summary>
	/// Index 0 to 4 into five shot directions; the angle is index * 40 - 80, so 0 gives -80, 2
	/// gives 0 (straight ahead) and 4 gives 80 degrees about the up axis.
	/// </summary>
	private int m_ShotDirectionIndex = 2;
	private float m_fShotDirectionStep = 40;
	/// <summary>
	/// Throws left before the direction changes; Watch decrements it and RotateCamera refills it.
	/// </summary>
	private int m_DirectionShotsRemaining = 1;
	private bool m_bEndOfGameSoundPlayed = false;
	/// <summary>
	/// Results accounted for, from updateScore and from removed balls that were still waiting on a
	/// result. The end states compare it with m_nShotsTaken to know that every thrown ball has
	/// reported.
	/// </summary>
	private int m_nScoresReceived = 0;
	/// <summary>
	/// Reused by two states: Watch counts the gap between shots down, and EndOfGame counts a 4
	/// second pause before the scores.
	/// </summary>
	private float m_fShotDelay = 0;
	/// <summary>
	/// CountIn's own three second countdown, used only when there is no countDown object.
	/// </summary>
	private float m_fTimer = 0;
	/// <summary>
	/// Live balls in spawn order, so index 0 is the oldest and the first one deleteBall removes.
	/// </summary>
	private List<GameObject> m_Balls = new List<GameObject>();
	/// <summary>
	/// Pool of 10 floating score labels, reused once their object is inactive.
	/// </summary>
	private GameObject[] scoreNotifications;
	private GameObject[] balls;
	/// <summary>
	/// Current angle of the shot rotator in degrees, moved in steps by RotateCamera.
	/// </summary>
	private float m_fLastShotDirection = 0;
	/// <summary>
	/// Weights for choosePowerUp. Picking one kind doubles the other three, so repeats grow rarer:
	/// from all 1, picking fire leaves fire 1 and the rest 2, so fire's next chance is 1 in 7.
	/// </summary>
	private int fireBias = 1;
	private int magicBias = 1;
	private int timeBias = 1;
	private int simplifyBias = 1;
	/// <summary>
	/// Active hoop effects; while any is set, createBall grants no new power-up ball.
	/// </summary>
	private bool m_bSimplify = false;
	private bool m_bMagic = false;
	private bool m_bFire = false;
	/// <summary>
	/// The ball that carries the current power-up; the spawn condition allows only one at a time.
	/// </summary>
	private GameObject powerUpBall;
	/// <summary>
	/// One shared countdown for all hoop effects; when it reaches zero every effect is cleared
	/// together.
	/// </summary>
	private float m_fHoopEffectTime = 0;
	/// <summary>
	/// Where the next pool search begins, so balls are reused in turn.
	/// </summary>
	private int lastBallIndex = 0;

	/// <summary>
	/// Static instances shared by every Game_Script; any per-game data they use lives on the entity
	/// passed in.
	/// </summary>
	public static State<Game_Script> TapToStart = new state_TapToStart();
	public static State<Game_Script> CountIn = new state_CountIn();
	public static State<Game_Script> StartGame = new state_StartGame();
	public static State<Game_Script> TakeThrow = new state_TakeThrow();
	public static State<Game_Script> Watch = new state_Watch();
	public static State<Game_Script> RotateCamera = new state_RotateCamera();
	public static State<Game_Script> EndOfGame = new state_EndOfGame();
	public static State<Game_Script> ShowScores = new state_ShowScores();
	public static State<Game_Script> Reset = new state_Reset();
	
	void Awake ()
	{
		// Added in Awake so the machine exists before Start enters the first state.
		stateMachine = (GameStateMachine)gameObject.AddComponent( typeof( GameStateMachine ) );
		stateMachine.setOwner( this );		
	}

	// Use this for initialization
	void Start () 
	{
		// The pools are built before entering TapToStart, because that state's Enter runs
		// startNewGame, which hides every pooled ball.
		initialiseScoreNotifications();
		scoreInstance = new ScoreInstance();
		createBalls();
		
		stateMachine.ChangeState (TapToStart);

		deactivateBallEffects();
		deactivateHoopEffects();

		if (pauseMenu != null)
		{
			pauseMenu.gameObject.SetActiveRecursively(false);
		}

		if (Blockers != null)
		{
			Blockers.SetActiveRecursively(false);
		}

		if (powerBar != null)
		{
			powerBar.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Clears all per-game state. It runs from both TapToStart and CountIn Enter, so it runs twice
	/// per game start. Traditional games count down from GameTime; all other types count up from
	/// zero.
	/// </summary>
	public void startNewGame()
	{
		if (Settings.GameType == Settings.GameTypes.Traditional)
		{
			m_fGameTimer = GameTime;
		}
		else
		{
			m_fGameTimer = 0;
		}
		
		m_nScoresReceived = 0;
		
		m_nMisses = 0;
		
		m_CurrentRun = null;
		
		m_ScoringRuns.Clear();
		
		resetScore();
		
		// Starts each game at the centre direction, whose angle is 0.
		m_ShotDirectionIndex = 2;
		// A full direction budget before the first rotation.
		m_DirectionShotsRemaining = shotsPerDirection;
		m_bEndOfGameSoundPlayed = false;

		if (powerBar != null)
		{
			powerBar.setPower(0);
			powerBar.setTarget (0.5f);
		}

		m_bSimplify = false;
		m_bMagic = false;
		m_bFire = false;

		if (balls != null)
		{
			foreach (GameObject b in balls)
			{
				b.SetActiveRecursively(false);
			}
		}
		
		deactivateBallEffects();
		deactivateHoopEffects();
		
		fireBias = 1;
		magicBias = 1;
		simplifyBias = 1;
		timeBias = 1;

		m_ScoreMultiplier = 1;

		// The power bar is hidden for BinChallenge games and for the Pro and NBAStar skill levels,
		// and shown otherwise.
		if (powerBar != null)
		{
			if (Settings.GameType == Settings.GameTypes.BinChallenge ||
			    Settings.SkillLevel == Settings.SkillLevels.Pro ||
			    Settings.SkillLevel == Settings.SkillLevels.NBAStar)
			{
				powerBar.gameObject.SetActiveRecursively(false);
			}
			else
			{
				powerBar.gameObject.SetActiveRecursively(true);
			}
		}
	}
	
	/// <summary>
	/// Called from ShowScores before the scores scene loads; the open streak is stored first so a
	/// game that ends on a basket keeps its last run.
	/// </summary>
	public void endOfGame()
	{
		m_bInProgress = false;
		
		if (m_CurrentRun != null)
		{
			m_ScoringRuns.Add (m_CurrentRun);
		}
		
		m_CurrentRun = null;
		
		updateFinalScore();

		if (Blockers != null)
		{
			Blockers.SetActiveRecursively (false);
		}

		if (powerBar != null)
		{
			powerBar.gameObject.SetActiveRecursively(false);
		}	
	}
	
	/// <summary>
	/// If ScoreItemPrefab is null, no pool is built and scoreNotifications stays null.
	/// </summary>
	private void initialiseScoreNotifications()
	{
		if (ScoreItemPrefab != null)
		{
			int notificationCount = 10;
			
			scoreNotifications = new GameObject[notificationCount];
			
			for (int i = 0; i < notificationCount; ++i)
			{
				GameObject info = (GameObject)Instantiate(ScoreItemPrefab);
				
				if (info != null)
				{
					info.active = false;
					
					scoreNotifications[i] = info;
				}
			}
		}
	}
	
	/// <summary>
	/// Pools MaxBalls * 2 balls; with MaxBalls 5 that is ten objects named BasketBall0 to
	/// BasketBall9. Each gets a random type from 0 to 3, since the integer Range excludes its upper
	/// bound.
	/// </summary>
	private void createBalls()
	{
		int ballCount = MaxBalls * 2;
		
		balls = new GameObject[ballCount];
		
		for (int i = 0; i < ballCount; ++i)
		{
			GameObject ball = (GameObject)Instantiate(BallPrefab);
			ball.active = false;
			
			balls[i] = ball;
			
			ball.name = "BasketBall" + i.ToString();
			
			BasketBall_Script ballScript = (BasketBall_Script)ball.GetComponentInChildren(typeof(BasketBall_Script));
			if (ballScript != null) 
			{
				ballScript.MainGameScript = this;
				ballScript.scoreLocation = currentCourt.scoreLocation;
				ballScript.mainCamera = MainCamera;
				ballScript.powerBar = powerBar;
				ballScript.setType(UnityEngine.Random.Range(0,4));
			}
			
			ball.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Takes the first inactive label. If all ten are showing, the new message is dropped. Labels
	/// rise from a height of 0.65 to 0.85 and are yellow for a score and red for a miss.
	/// </summary>
	private void triggerScoreNotification(bool bScore, string displayText)
	{
		// find a notification to use
		for (int i = 0; i < scoreNotifications.Length; ++i)
		{
			GameObject info = scoreNotifications[i];
			
			if (!info.active)
			{
				// this one isn't being used, so use it
				AnimatedInfo animInfo = (AnimatedInfo)info.GetComponent(typeof(AnimatedInfo));
				
				if (animInfo != null && animInfo.stateMachine != null)
				{
					if (animInfo.getText() != null)
					{
						animInfo.startPos.y = 0.65f;
						animInfo.endPos.y = 0.85f;
						animInfo.getText().text = displayText;
						
						if (bScore) animInfo.TargetColor = Color.yellow;
						else animInfo.TargetColor = Color.red;
					}
					
					animInfo.stateMachine.ChangeState(AnimatedInfo.Spawn);
				}
				
				info.active = true;
				
				return;
			}
		}
	}

	/// <summary>
	/// The state machine updates before the timer changes, so states see the timer value from the
	/// previous call.
	/// </summary>
	override public void UpdateLogic()
	{
		base.UpdateLogic();
		stateMachine.Update(Time.deltaTime);

		if (m_bInProgress)
		{
			if (Settings.GameType == Settings.GameTypes.Traditional)
			{
				// Truncating to whole seconds plays one tick each time the second changes while
				// the old value is between 1 and countDownTime. With 5, ticks play at 5→4, 4→3,
				// 3→2, 2→1 and 1→0, which makes five. Going from 0.01 to -0.01 truncates to 0 both
				// times, so no tick plays.
				int prevTimer = (int)m_fGameTimer;
				
				m_fGameTimer -= Time.deltaTime;
				
				int timer = (int)m_fGameTimer;
				
				if (prevTimer <= countDownTime && prevTimer > 0 && prevTimer != timer && countDownSound != null)
				{
					AudioSource.PlayClipAtPoint(countDownSound, transform.position);
				}

				if (currentCourt != null && currentCourt.hoopAndNetRoot != null)
				{
					// While simplify is on, the hoop scale grows by one unit per second up to 2.
					// Otherwise it shrinks at the same rate back to 1, so a full grow or shrink
					// takes one second.
					if (m_bSimplify &&
					    currentCourt.hoopAndNetRoot != null)
					{
						float scale = currentCourt.hoopAndNetRoot.transform.localScale.x;
						scale += Time.deltaTime;
						if (scale > 2)
						{
							scale = 2;
						}
						currentCourt.hoopAndNetRoot.transform.localScale = new Vector3(scale, scale, scale);

					}
					else
					{
						if (currentCourt.hoopAndNetRoot.transform.localScale.x > 1)
						{
							float scale = currentCourt.hoopAndNetRoot.transform.localScale.x;
							scale -= Time.deltaTime;
							if (scale < 1)
							{
								scale = 1;
							}
							currentCourt.hoopAndNetRoot.transform.localScale = new Vector3(scale, scale, scale);
						}
					}
				}
			}
			else
			{
				m_fGameTimer += Time.deltaTime;
			}

			// force the blockers to follow the shot rotator
			// we do this to allow for smoothing
			if (Blockers != null && Blockers.active)
			{
				// Turns at most 60 degrees per second, so the blockers lag behind the rotator's
				// larger steps.
				Blockers.transform.rotation = Quaternion.RotateTowards(Blockers.transform.rotation, ShotRotator.transform.rotation, 60 * Time.deltaTime);
			}
		}

		// Runs even when no game is in progress, so an effect still times out after the game
		// stops.
		updateHoopEffect();

		// Escape sets the pause flag; the menu itself appears only if Globals.enablePauseMenu
		// allows it.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Input.GetKeyDown(KeyCode.Escape) && pauseMenu != null)
			{
				Globals.GamePaused = true;

				if (Globals.enablePauseMenu)
				{
					pauseMenu.gameObject.SetActiveRecursively(true);
				}
			}
			else if (pauseMenu != null && pauseMenu.gameObject.active == true)
			{
				pauseMenu.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// While paused, Escape clears the flag and hides the menu.
	/// </summary>
	public override void UpdatePause()
	{
		base.UpdatePause();
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Globals.GamePaused = false;

			if (pauseMenu != null)
			{
				pauseMenu.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// Sets the shared timer to the full duration, so a new effect also extends any effect already
	/// running.
	/// </summary>
	private void activateHoopFire()
	{
		m_fHoopEffectTime = powerUpDuration;
		m_bFire = true;

		if (hoopFire != null)
		{
			hoopFire.SetActiveRecursively(true);
		}
	}
	
	private void activateHoopMagic()
	{
		m_fHoopEffectTime = powerUpDuration;
		m_bMagic = true;

		if (hoopMagic != null)
		{
			hoopMagic.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// There is no object to show; UpdateLogic scales the hoop while the flag is set.
	/// </summary>
	private void activateHoopSimplify()
	{
		m_fHoopEffectTime = powerUpDuration;
		m_bSimplify = true;
	}
	
	/// <summary>
	/// Adds five seconds to the game timer with no timed effect. In a Traditional game that extends
	/// play; in counting-up modes it raises the elapsed time.
	/// </summary>
	private void activateHoopTime()
	{
		m_fGameTimer += 5;
	}
	
	private void updateHoopEffect()
	{
		if (m_fHoopEffectTime > 0)
		{
			m_fHoopEffectTime -= Time.deltaTime;
			
			if (m_fHoopEffectTime <= 0)
			{
				deactivateHoopEffects();
			}
		}
	}
	
	/// <summary>
	/// Example: with HoopScore 1000 at Amateur skill the basket is worth 1250. With a multiplier of
	/// 3 the score is 3750; with fire active the label reads "3750 x 2" and 7500 is added, and the
	/// multiplier then rises to 4. The run records 1250 without the multiplier.
	/// </summary>
	public override void updateScore(bool bScore, BasketBall_Script ball)
	{
		if (bScore)
		{
			m_nSuccesfull++;
		}
		else
		{
			m_nMisses++;
		}

		m_nScoresReceived++;
		
		if (bScore)
		{
			if (m_CurrentRun == null)
			{
				m_CurrentRun = new ScoringRun();
			}

			int iAdditional = HoopScore;
			
			if (Settings.SkillLevel == Settings.SkillLevels.Amateur)
			{
				iAdditional += 250;
			}
			
			if (Settings.SkillLevel == Settings.SkillLevels.Pro)
			{
				iAdditional += 500;
			}
			m_CurrentRun.addScore(iAdditional);

			// scale up the score
			int score = (iAdditional * m_ScoreMultiplier);
		
			if (Settings.GameType == Settings.GameTypes.Traditional)
			{
				if (m_bFire)
				{
					triggerScoreNotification (true, score.ToString() + " x 2");

					score = score * 2;
				}
				else
				{
					triggerScoreNotification (true, score.ToString());
				}
			}
			else
			{
				// Modes other than Traditional still add points but show only a generic label.
				triggerScoreNotification(true, "SCORE");
			}
			
			m_TotalScore += score;
			
			if (m_ScoreMultiplier < 10)
			{
				m_ScoreMultiplier++;
			}
			
			// The power-up checks run in a fixed order, so a ball that reports more than one kind
			// triggers only the first: fire, then magic, simplify and time.
			if (ball != null)
			{
				if (ball.getFireBall())
				{
					activateHoopFire();

					if (powerUpSuccess != null)
					{
						AudioSource.PlayClipAtPoint(powerUpSuccess, transform.position);
					}
				}
				else if (ball.getMagicBall())
				{
					activateHoopMagic();

					if (powerUpSuccess != null)
					{
						AudioSource.PlayClipAtPoint(powerUpSuccess, transform.position);
					}
				}
				else if (ball.getSimplifyBall())
				{
					activateHoopSimplify();
					
					if (powerUpSuccess != null)
					{
						AudioSource.PlayClipAtPoint(powerUpSuccess, transform.position);
					}
				}
				else if (ball.getTimeBall())
				{
					activateHoopTime();

					if (powerUpSuccess != null)
					{
						AudioSource.PlayClipAtPoint(powerUpSuccess, transform.position);
					}
				}
			}
		}
		else
		{
			if (powerUpFail != null)
			{
				// The fail sound plays only for a missed power-up ball.
				if (ball.getFireBall() || ball.getMagicBall() || ball.getSimplifyBall() || ball.getTimeBall())
				{
					AudioSource.PlayClipAtPoint(powerUpFail, transform.position);
				}
			}

			// A miss ends the streak, so the next basket starts a new run at one times its value.
			if (m_CurrentRun != null)
			{
				m_ScoringRuns.Add(m_CurrentRun);
			}
	
			m_CurrentRun = null;
			
			if (m_ScoreMultiplier > 1)
			{
				m_ScoreMultiplier--;
			}
			
			triggerScoreNotification(false, "MISS");
		}
	}
	
	/// <summary>
	/// Traditional and Marathon have fixed targets from Settings; for any other type the target is
	/// the count of shots already taken.
	/// </summary>
	public int getTargetShots()
	{
		if (Settings.GameType == Settings.GameTypes.Traditional)
		{
			return Settings.shotsTraditional;
		}
		else if (Settings.GameType == Settings.GameTypes.Marathon)
		{
			return Settings.shotsMarathon;
		}
		
		return m_nShotsTaken;
	}
	
	/// <summary>
	/// Without a pool, a fresh ball is made, and it gets no scoreLocation or camera. With a pool,
	/// the search wraps from lastBallIndex: with 10 balls, a start of 8 and balls 8 and 9 active,
	/// it checks 8, 9 and then returns 0. It returns null when every pooled ball is active.
	/// </summary>
	private GameObject getNewBall()
	{
		if (balls == null || balls.Length == 0)
		{
			GameObject ball = (GameObject)Instantiate(BallPrefab);
			
			BasketBall_Script ballScript = (BasketBall_Script)ball.GetComponentInChildren (typeof(BasketBall_Script));
			if (ballScript != null) 
			{
				ballScript.MainGameScript = this;
				ballScript.powerBar = powerBar;
				ballScript.setType(UnityEngine.Random.Range(0,4));
			}
			
			return ball;
		}
		else
		{
			int startIndex = lastBallIndex;
			
			for (int i = 0; i < balls.Length; ++i)
			{
				if (!balls[startIndex].active)
				{
					lastBallIndex = startIndex;

					return balls[startIndex];
				}
				
				if (++startIndex >= balls.Length)
				{
					startIndex = 0;
				}
			}
		}
		
		return null;
	}

	private void deactivateBallEffects()
	{
		if (ballFire != null)
		{
			ballFire.gameObject.SetActiveRecursively(false);
		}
		
		if (ballMagic != null)
		{
			ballMagic.gameObject.SetActiveRecursively(false);
		}
		
		if (ballTime != null)
		{
			ballTime.gameObject.SetActiveRecursively(false);
		}
		
		if (ballSimplify != null)
		{
			ballSimplify.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void deactivateHoopEffects()
	{
		if (hoopFire != null)
		{
			hoopFire.gameObject.SetActiveRecursively(false);
		}

		if (hoopMagic != null)
		{
			hoopMagic.gameObject.SetActiveRecursively(false);
		}
		
		m_bSimplify = false;
		m_bMagic = false;
		m_bFire = false;
	}
	
	/// <summary>
	/// Removes the oldest live ball. A ball still waiting on a result is counted as received, so
	/// m_nScoresReceived can still reach m_nShotsTaken. Pooled balls are only hidden; a ball is
	/// destroyed only when there is no pool.
	/// </summary>
	private void deleteBall()
	{
		if (m_Balls.Count > 0)
		{
			GameObject oldBall = m_Balls[0];
			BasketBall_Script ballScript = (BasketBall_Script)oldBall.GetComponentInChildren(typeof(BasketBall_Script));
			if (ballScript != null && ballScript.m_bCheckForScore)
			{
				m_nScoresReceived++;
			}

			// Removing the power-up ball also hides the effects that follow it.
			if (oldBall == powerUpBall)
			{
				powerUpBall = null;

				deactivateBallEffects();
			}

			m_Balls.Remove(oldBall);

			oldBall.SetActiveRecursively(false);

			if (balls == null || balls.Length == 0)
			{
				Destroy (oldBall);
			}
		}
	}
	
	/// <summary>
	/// The power-up check runs first so a failed power-up is cleared before the cap can remove that
	/// ball.
	/// </summary>
	void createBall()
	{
		checkIfPowerUpBallFailed();

		if (m_Balls.Count >= MaxBalls)
		{
			deleteBall();
		}
		
		if (BallPrefab != null)
		{
			// create a random offset
			float RandomBallX = UnityEngine.Random.Range(0.0f, 1) - 0.5f;
		
			// use a previously created ball if available
			GameObject basketBall = getNewBall();
			
			basketBall.SetActiveRecursively(true);

			if (MainCamera != null)
			{
				// Parenting to the camera places the ball relative to the view. The world height
				// is then forced to 0 and the parent is cleared, so the ball stays in world space.
				basketBall.transform.parent = MainCamera.transform;
			}
			
			// lets use the ball offset values here
			if (GameLevel == tGameLevel.NBAPro)
			{
				basketBall.transform.localPosition = new Vector3(RandomBallX,-1.8f, 2.26f);
			}
			else
			{
				basketBall.transform.localPosition = new Vector3(0,-1.8f, 2.26f);
			}

			// ignore initial height for ball spawn (doesnt work since our court is sloped)
			Vector3 newPosition = basketBall.transform.position;
			newPosition.y = 0;
			basketBall.transform.position = newPosition;

			basketBall.transform.parent = null;

			// we keep track of the ball instance internally
			activeBallScript = (BasketBall_Script)basketBall.GetComponentInChildren(typeof(BasketBall_Script));
			
			if (activeBallScript != null)
			{
				activeBallScript.reset();

				// A power-up is offered only in Traditional games, only when no power-up ball
				// exists and only when no hoop effect is active.
				if (Settings.GameType == Settings.GameTypes.Traditional && UnityEngine.Random.Range(0, powerUpFreq) == 0 && powerUpBall == null && m_bMagic == false && m_bFire == false && m_bSimplify == false)
				{
					choosePowerUp(activeBallScript);
					
					powerUpBall = basketBall;
				}
				
				// While the magic hoop effect lasts, every new ball is switched to magic.
				if (m_bMagic)
				{
					activeBallScript.setMagicOn();
				}
			}

			m_Balls.Add(basketBall);
		}
	}
	
	/// <summary>
	/// A power-up ball whose m_bCheckForScore is false by the next spawn is treated as spent: its
	/// effects are hidden, the reference is cleared and the fail sound plays.
	/// </summary>
	private void checkIfPowerUpBallFailed()
	{
		if (powerUpBall != null)
		{
			BasketBall_Script ballScript = (BasketBall_Script)powerUpBall.GetComponentInChildren (typeof(BasketBall_Script));
			if (ballScript != null)
			{
				if (!ballScript.m_bCheckForScore)
				{
					deactivateBallEffects();
					
					powerUpBall = null;
					
					if (powerUpFail != null)
					{
						AudioSource.PlayClipAtPoint(powerUpFail, transform.position);
					}
				}
			}
		}
	}
	
	void PlayStartGameSound()
	{
		if (startOfGameSound != null)
		{
			AudioSource.PlayClipAtPoint(startOfGameSound, transform.position);
		}
	}
	
	/// <summary>
	/// Plays once per game; startNewGame resets the flag.
	/// </summary>
	void PlayEndOfGameSound()
	{
		if (endOfGameSound != null && m_bEndOfGameSoundPlayed == false)
		{
			AudioSource.PlayClipAtPoint(endOfGameSound, transform.position);
			
			m_bEndOfGameSoundPlayed = true;
		}
	}
	
	/// <summary>
	/// Weighted pick across the ranges fire, magic, simplify and time, in that order. With fire 1
	/// and the rest 2 the total is 7: index 0 is fire, 1–2 magic, 3–4 simplify and 5–6 time.
	/// </summary>
	void choosePowerUp(BasketBall_Script ballScript)
	{
		int totalBias = fireBias + magicBias + timeBias + simplifyBias;
		int randomIndex = UnityEngine.Random.Range(0, totalBias);
	
		if (randomIndex >= 0 && (randomIndex < fireBias))
		{
			addFireToBall(ballScript);
			
			simplifyBias *= 2;
			magicBias *= 2;
			timeBias *= 2;
		}
		else if (randomIndex >= fireBias && (randomIndex < fireBias + magicBias))
		{
			addMagicToBall(ballScript);

			simplifyBias *= 2;
			fireBias *= 2;
			timeBias *= 2;
		}
		else if (randomIndex >= fireBias + magicBias && (randomIndex < fireBias + magicBias + simplifyBias))
		{
			addSimplifyToBall(ballScript);

			fireBias *= 2;
			magicBias *= 2;
			timeBias *= 2;
		}
		else if (randomIndex >= fireBias + magicBias + simplifyBias && (randomIndex < fireBias + magicBias + simplifyBias + timeBias))
		{
			addTimeToBall(ballScript);
				
			simplifyBias *= 2;
			magicBias *= 2;
			fireBias *= 2;
		}
	}

	/// <summary>
	/// The effect object follows the ball through targetObject; deleteBall and
	/// checkIfPowerUpBallFailed hide it again.
	/// </summary>
	void addFireToBall(BasketBall_Script ballScript)
	{
		ballScript.setFireBall();
		
		// set up tracking object
		if (ballFire != null)
		{
			ballFire.gameObject.SetActiveRecursively(true);
			ballFire.targetObject = ballScript.gameObject;
		}
	}

	void addMagicToBall(BasketBall_Script ballScript)
	{
		ballScript.setMagicBall();
		
		// set up tracking object
		if (ballMagic != null)
		{
			ballMagic.gameObject.SetActiveRecursively(true);
			ballMagic.targetObject = ballScript.gameObject;
		}
	}

	void addSimplifyToBall(BasketBall_Script ballScript)
	{
		ballScript.setSimplifyBall();
		
		// set up tracking object
		if (ballSimplify != null)
		{
			ballSimplify.gameObject.SetActiveRecursively(true);
			ballSimplify.targetObject = ballScript.gameObject;
		}
	}

	void addTimeToBall(BasketBall_Script ballScript)
	{
		ballScript.setTimeBall();
		
		// set up tracking object
		if (ballTime != null)
		{
			ballTime.gameObject.SetActiveRecursively(true);
			ballTime.targetObject = ballScript.gameObject;
		}
	}

	/// <summary>
	/// Resets the game on entry and waits for a mouse or tap release before counting in.
	/// </summary>
	public class state_TapToStart : State<Game_Script>
	{
		public override void Enter(Game_Script entity)
		{
			entity.startNewGame();

			if (entity.countDown != null)
			{
				entity.countDown.setText("TAP\nTO START");
			}
		}
		
		public override void Execute (Game_Script entity, float fTime)
		{
			if (Input.GetMouseButtonUp(0))
			{
				entity.stateMachine.ChangeState(CountIn);
			}
		}
		
		public override void Exit(Game_Script entity)
		{
			if (entity.countDown != null)
			{
				entity.countDown.setText(string.Empty);
			}
		}
	}
	
	/// <summary>
	/// A three second count-in. If a countDown object exists, its own time decides when play
	/// starts; otherwise m_fTimer does.
	/// </summary>
	public class state_CountIn : State<Game_Script>
	{
		public override void Enter(Game_Script entity)
		{
			entity.startNewGame ();
			
			entity.m_fTimer = 3;

			if (entity.countDown != null)
			{
				entity.countDown.setTime(3);
			}
		}

		public override void Execute(Game_Script entity, float fTime)
		{
			entity.m_fTimer -= Time.deltaTime;
			
			if (entity.countDown != null)
			{
				if (entity.countDown.getTime() <= 0)
				{
					entity.stateMachine.ChangeState(StartGame);
				}
			}
			else
			{
				if (entity.m_fTimer <= 0)
				{
					entity.stateMachine.ChangeState(StartGame);
				}
			}
		}
		
		public override void Exit(Game_Script entity)
		{
			if (entity.countDown != null)
			{
				entity.countDown.setText(string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Marks the game as in progress and moves on to TakeThrow within Enter, so its Execute has
	/// nothing to do.
	/// </summary>
	public class state_StartGame : State<Game_Script>
	{
		public override void Enter(Game_Script entity)
		{
			entity.m_bInProgress = true;			
			entity.PlayStartGameSound ();
			entity.stateMachine.ChangeState (TakeThrow);
		}
		
		public override void Execute (Game_Script entity, float fTime)
		{
		}
		
		public override void Exit (Game_Script entity)
		{
		}
	}
	
	public class state_TakeThrow : State<Game_Script>
	{
		public override void Enter (Game_Script entity)
		{
			// Snaps the rotator to the current direction's angle before the ball spawns.
			if (entity.ShotRotator != null)
			{
				entity.m_fLastShotDirection = entity.m_ShotDirectionIndex * entity.m_fShotDirectionStep - 80;
				
				entity.ShotRotator.transform.rotation = Quaternion.AngleAxis (entity.m_fLastShotDirection, Vector3.up);
			}
			
			entity.createBall ();
		}
		
		/// <summary>
		/// After a Traditional timer runs out, this waits until every thrown ball has reported, or
		/// until the timer passes -2 (two seconds over), and then ends the game.
		/// </summary>
		public override void Execute (Game_Script entity, float fTime)
		{
			if (entity.m_fGameTimer < 0 && Settings.GameType == Settings.GameTypes.Traditional)
			{
				entity.PlayEndOfGameSound();
				
				if (entity.countDown != null)
				{
					entity.countDown.setText("TIMES\nUP!");
				}
				
				if (entity.m_nScoresReceived == entity.m_nShotsTaken || entity.m_fGameTimer < -2)
				{
					entity.stateMachine.ChangeState (EndOfGame);
				}
			}
		}
		
		public override void Exit(Game_Script entity)
		{
		}
		
		/// <summary>
		/// A thrown ball moves the game on to Watch; any other message is left unhandled.
		/// </summary>
		public override bool OnMessage (Game_Script entity, Message msg)
		{
			if (msg.m_Hash == Messages.BallThrown)
			{
				entity.stateMachine.ChangeState (Watch);
				return true;
			}
			
			return false;
		}
	}
	
	public class state_Watch : State<Game_Script>
	{
		/// <summary>
		/// Counts the shot, starts the delay before the next action and uses one throw from the
		/// direction budget.
		/// </summary>
		public override void Enter(Game_Script entity)
		{
			entity.addShot();

			entity.m_fShotDelay = entity.TimeBetweenShots;
			entity.m_DirectionShotsRemaining--;
		}
		
		public override void Execute(Game_Script entity, float fTime)
		{
			entity.m_fShotDelay -= Time.deltaTime;
			
			if (entity.m_fGameTimer < 0 && Settings.GameType == Settings.GameTypes.Traditional)
			{
				entity.PlayEndOfGameSound();
				
				if (entity.countDown != null)
				{
					entity.countDown.setText("TIMES UP!");
				}
				
				if (entity.m_nScoresReceived == entity.m_nShotsTaken || entity.m_fGameTimer < -2)
				{
					entity.stateMachine.ChangeState (EndOfGame);
				}
			}
			else if ((Settings.GameType == Settings.GameTypes.Traditional && entity.m_nShotsTaken == Settings.shotsTraditional) ||
			         	(Settings.GameType == Settings.GameTypes.Marathon && entity.m_nShotsTaken == Settings.shotsMarathon))
			{
				if (entity.m_fShotDelay < 0)
				{
					entity.PlayEndOfGameSound();
					
					if (entity.countDown != null)
					{
						entity.countDown.setText("FINISHED!");
					}

					entity.stateMachine.ChangeState (EndOfGame);
				}
			}
			else
			{
				if (entity.m_fShotDelay < 0)
				{
					// After the delay, the direction rotates once its budget is spent, unless the
					// level is Beginnner or there is no rotator; otherwise the next throw starts.
					if (entity.GameLevel != tGameLevel.Beginnner && entity.ShotRotator != null && entity.m_DirectionShotsRemaining == 0)
					{
						entity.stateMachine.ChangeState(RotateCamera);
					}
					else
					{
						entity.stateMachine.ChangeState(TakeThrow);
					}
				}
				else if (entity.m_fGameTimer < 0)
				{
					entity.stateMachine.ChangeState (EndOfGame);
				}
			}
		}
		
		public override void Exit(Game_Script entity)
		{
		}
		
		public override bool OnMessage (Game_Script entity, Message msg)
		{
			return false;
		}
	}
	
	public class state_RotateCamera : State<Game_Script>
	{
		public override void Enter(Game_Script entity)
		{
			// Starts the turn from the old direction's angle. Non-Beginner skill rerolls until the
			// index differs from the last one; Beginner skill keeps the centre index 2, which
			// needs no turn.
			entity.m_fLastShotDirection = entity.m_ShotDirectionIndex * entity.m_fShotDirectionStep - 80;
			
			if (Settings.SkillLevel != Settings.SkillLevels.Beginner)
			{
				int lastDirection = entity.m_ShotDirectionIndex;
				while (lastDirection == entity.m_ShotDirectionIndex)
				{
					entity.m_ShotDirectionIndex = UnityEngine.Random.Range (0,5);
				}
			}
			else
			{
				entity.m_ShotDirectionIndex = 2;
			}
			
			// Refills the budget for the new direction.
			entity.m_DirectionShotsRemaining = entity.shotsPerDirection;
		}
		
		public override void Execute(Game_Script entity, float fTime)
		{
			// If time runs out mid-turn, the same rule as TakeThrow applies: wait for every result
			// or two seconds over, then end the game.
			if (entity.m_fGameTimer < 0)
			{
				if (entity.m_nScoresReceived == entity.m_nShotsTaken || entity.m_fGameTimer < -2)
				{
					entity.stateMachine.ChangeState (EndOfGame);
				}
			}
			else
			{
				// Moves toward the target angle by at most RotationSpeed * deltaTime per update.
				// At 180 degrees per second and 60 updates per second that is 3 degrees, so a turn
				// from -80 to 80 takes about 54 updates.
				float newDirection = entity.m_ShotDirectionIndex * entity.m_fShotDirectionStep - 80;
				
				// first work out how fast we can rotate
				float maxRotationStep = entity.RotationSpeed * Time.deltaTime;
				
				// now work out how much to rotate by
				float rotationStep = newDirection - entity.m_fLastShotDirection;
				rotationStep = Mathf.Clamp (rotationStep, -maxRotationStep, maxRotationStep);
				
				entity.m_fLastShotDirection += rotationStep;
				
				// finally apply the rotation to the shot rotator game object
				entity.ShotRotator.transform.rotation = UnityEngine.Quaternion.AngleAxis(entity.m_fLastShotDirection, Vector3.up);
				
				// if we dont have anymore rotation required then get out of this state
				if (rotationStep == 0.0f)
				{
					entity.stateMachine.ChangeState(TakeThrow);
				}
			}
		}
		
		public override void Exit(Game_Script entity)
		{
		}
	}
	
	/// <summary>
	/// On a tap, sends Reset to the tracked ball and returns to TakeThrow; with no tracked ball,
	/// the tap is ignored.
	/// </summary>
	public class state_Reset : State<Game_Script>
	{
		public override void Enter(Game_Script entity)
		{
		}
		
		public override void Execute(Game_Script entity, float fTime)
		{
			if (Input.GetMouseButtonUp(0))
			{
				if (entity.activeBallScript != null)
				{
					entity.activeBallScript.SendMessage(Messages.Reset);
					entity.stateMachine.ChangeState(TakeThrow);
				}
			}
		}
		
		public override void Exit(Game_Script entity)
		{
		}
	}
	
	/// <summary>
	/// Shows the end message for 4 seconds, then moves to ShowScores.
	/// </summary>
	public class state_EndOfGame : State<Game_Script>
	{
		public override void Enter(Game_Script entity)
		{
			entity.m_fShotDelay = 4;
			
			if (entity.countDown != null)
			{
				if (Settings.GameType == Settings.GameTypes.Traditional)
				{
					entity.countDown.setText("TIMES UP!");
				}
				else
				{
					entity.countDown.setText("FINISHED!");
				}
			}
		}
		
		public override void Execute (Game_Script entity, float fTime)
		{
			entity.m_fShotDelay -= Time.deltaTime;

			if (entity.m_fShotDelay < 0)
			{
				entity.stateMachine.ChangeState(ShowScores);
			}
		}
		
		public override void Exit (Game_Script entity)
		{
			if (entity.countDown != null)
			{
				entity.countDown.setText(string.Empty);
			}
		}
	}
	
	public class state_ShowScores : State<Game_Script>
	{
		/// <summary>
		/// Stores the final run and score before loading the scores scene.
		/// </summary>
		public override void Enter (Game_Script entity)
		{
			entity.endOfGame();
			
			Application.LoadLevel("Scores Scene");
		}
		
		public override void Execute (Game_Script entity, float fTime)
		{
		}
		
		public override void Exit (Game_Script entity)
		{
		}
		
		/// <summary>
		/// PlayAgain restarts from TapToStart; any other message goes to the base handling.
		/// </summary>
		public override bool OnMessage (Game_Script entity, Message msg)
		{
			if (msg.m_Hash == Messages.PlayAgain)
			{
				entity.stateMachine.ChangeState(TapToStart);
				return true;
			}
			
			return base.OnMessage(entity, msg);
		}
	}
}
