/*
 * Runs the timed bin-throwing game. A state machine steps through tap to start, a count-in,
 * alternating throw and watch states, game over, and a switch to the scores scene. Meanwhile
 * UpdateLogic advances the game clock and arms bins through child spawners, allowing more bins as
 * time passes. Balls come from a pool built in Start and are retired oldest first. Spawners and
 * balls report back through messages and the addShot and addSuccess hooks, and endOfGame publishes
 * the final score. Escape toggles a pause menu.
 */
using UnityEngine;
using System;


public class BinGame_Script : BaseGameScript
{
	
	
	//---------------------------------------------------------------
	//
	BinGameStateMachine stateMachine;

	
	// setup the state machine states

	public static State<BinGame_Script> TapToStart = new state_TapToStart();
	/// <summary>
	/// The states are static and shared, and their classes have no fields. All per-game data lives
	/// on the entity passed into each call.
	/// </summary>
	public static State<BinGame_Script> CountIn = new state_CountIn();
	public static State<BinGame_Script> StartGame = new state_StartGame();
	public static State<BinGame_Script> TakeThrow = new state_TakeThrow();
	public static State<BinGame_Script> Watch = new state_Watch();
	public static State<BinGame_Script> EndOfGame = new state_EndOfGame();
	// time delay before changing to scores screen.
	//	
	public static State<BinGame_Script> ShowScores = new state_ShowScores();

	public GUIText spawnDelay;
	public Detonator detonator;
	public CourtScript currentCourt;
	public Camera MainCamera;

	public PauseMenuScript pauseMenu;

	public GameObject BallPrefab;
	public PowerBarScript powerBar;
	public CountDown countDown;
	public AudioClip startOfGameSound;
	public AudioClip endOfGameSound;
	public AudioClip countDownSound;

	/// <summary>
	/// Awake replaces this with the BinSpawnerScript components found among the children, so any
	/// inspector value is overwritten.
	/// </summary>
	public BinSpawnerScript[] spawnPositions;
	/// <summary>
	/// Scratch buffer that spawnBins refills every frame; only its first totalAvailable entries are
	/// valid for that frame.
	/// </summary>
	private BinSpawnerScript[] inactiveSpawners;

	public int countDownTime = 5;
	
	/// <summary>
	/// Most balls kept in the active list at once; the pool holds twice this many.
	/// </summary>
	public int MaxBalls = 3;
	public int MaxBins = 5;
	public float TimeBetweenShots= 0.5f;

	/// <summary>
	/// Seconds of play needed before one more bin is allowed alive; see spawnBins.
	/// </summary>
	public float levelUpTime = 10.0f;
	public float binDelayTime = 1.0f;

	bool m_bEndOfGameSoundPlayed;

	/// <summary>
	/// Reused as the countdown for both the gap between throws in Watch and the game-over pause in
	/// EndOfGame.
	/// </summary>
	float m_fShotDelay;
	float m_fTimer;
	
	float m_fSpawnDelay;
	
	GameObject[] balls;
	BasketBall_Script activeBallScript;
	/// <summary>
	/// Pool index where the next search for a free ball starts.
	/// </summary>
	int lastBallIndex=0;
	
	/// <summary>
	/// Balls in play, oldest first: createBall appends to the end and deleteBall removes from the
	/// front.
	/// </summary>
	System.Collections.Generic.List<GameObject> activeBalls = new System.Collections.Generic.List<GameObject>();


	
	// Use this for initialization
	void Awake()
	{
		
	
		// Each spawner gets a back-reference and the shared detonator before any state runs.
		spawnPositions = GetComponentsInChildren<BinSpawnerScript>();
		foreach(BinSpawnerScript s in spawnPositions)
		{
			s.binGameScript = this;
			s.detonator = detonator;
		}
		
		// The machine is added at runtime and owned by this script; Start then puts it into
		// TapToStart.
		stateMachine = gameObject.AddComponent<BinGameStateMachine>();	
		stateMachine.setOwner(this);
	
	}
	
	void Start()
	{
		scoreInstance = new ScoreInstance();
		createBalls();
		stateMachine.ChangeState(TapToStart);
		
		if(pauseMenu != null)
		{
			pauseMenu.gameObject.SetActiveRecursively(false);
		}
		// Sized to match spawnPositions, so it can hold every spawner when none is active.
		inactiveSpawners = new BinSpawnerScript[spawnPositions.Length];
	}

	void PlayStartGameSound()
	{
		if(startOfGameSound != null)
		{
			AudioSource.PlayClipAtPoint(startOfGameSound,transform.position);
		}
	}
	
	void PlayEndOfGameSound()
	{
		if(endOfGameSound != null && m_bEndOfGameSoundPlayed == false)
		{
			AudioSource.PlayClipAtPoint(endOfGameSound,transform.position);
			m_bEndOfGameSoundPlayed = true;
		}
	}
	
	
	
	void createBalls()
	{
		// The pool size is twice MaxBalls; for example, MaxBalls 3 gives six balls named
		// BasketBall0 to BasketBall5.
		int nBalls = MaxBalls * 2;
		
		balls = new GameObject[nBalls];
		
		for(int loop=0; loop < nBalls; loop++)
		{
			GameObject newBall = (GameObject)Instantiate(BallPrefab);
			newBall.active = false;
			
			balls[loop] = newBall;			
			newBall.name = "BasketBall" + loop.ToString();
			BasketBall_Script script = (BasketBall_Script)newBall.GetComponentInChildren(typeof(BasketBall_Script));
			if(script != null)
			{
				
				script.MainGameScript = this;
				script.mainCamera = MainCamera;
				script.powerBar = powerBar;
				// Integer Random.Range excludes its upper bound, so the ball type is 0 to 3.
				script.setType(UnityEngine.Random.Range(0,4));
			}
			// Pooled balls start inactive, and getNewBall hands out only inactive ones.
			newBall.SetActiveRecursively(false);
			
		}
	}
	
	void deleteBall()
	{
		if(activeBalls.Count > 0)
		{
			// Index 0 holds the oldest ball because createBall appends new ones.
			GameObject ball = activeBalls[0];
			activeBalls.Remove(ball);
			ball.SetActiveRecursively(false);

			// if we are not using a cached list of balls 
			// then destroy the balls as they are removed
			// from the game.
			if(balls == null || balls.Length == 0)
			{
				Destroy(ball);
			}
		}
	}
	
	void createBall()
	{
		// Retiring the oldest ball first keeps the active list at MaxBalls or fewer after the new
		// ball is added.
		if(activeBalls.Count >= MaxBalls)
		{
			deleteBall();
		}
		
		if(BallPrefab != null)
		{
		
			float fPositionX = UnityEngine.Random.Range(0.0f,1.0f) - 0.5f;
			
			GameObject ball = getNewBall();

			ball.SetActiveRecursively(true);
			// attach to camera so the ball moves with the camera pan
			if(MainCamera != null)
			{
				ball.transform.parent = MainCamera.transform;
			}
			
			// This local offset sits below and in front of the camera. The world position taken
			// from it is then dropped to ground level.
			ball.transform.localPosition = new Vector3(0.0f,-1.8f,2.26f);
			
			// need the ball appear to roll back to the bottom of the screen
			Vector3 pos = ball.transform.position;
			pos.y = 0.0f;
			// unparent so no longer moved with camera
			ball.transform.position = pos;
			ball.transform.parent = null;
			
			activeBallScript = (BasketBall_Script)ball.GetComponentInChildren(typeof(BasketBall_Script));
			if(activeBallScript != null)
			{
				activeBallScript.reset();
			}
			
			activeBalls.Add(ball);
		}
	
	}
	
	GameObject getNewBall()
	{
		// With no pool, a fresh ball is instantiated on each call, and deleteBall destroys it when
		// it is retired.
		if(balls == null || balls.Length == 0)
		{
			GameObject newBall = (GameObject)Instantiate(BallPrefab);
			BasketBall_Script script = (BasketBall_Script)newBall.GetComponentInChildren(typeof(BasketBall_Script));
			if(script != null)
			{
				script.MainGameScript = this;
				script.powerBar = powerBar;
				script.setType(UnityEngine.Random.Range(0,4));
			}
			return newBall;
		}
		// Searches round-robin from the last index handed out, wrapping at the end. For example,
		// with six balls and lastBallIndex 4 it checks 4, 5, 0, 1, 2, 3. It returns null if every
		// pooled ball is active.
		int nIndex  = lastBallIndex;
		for(int loop=0;loop < balls.Length ; loop++)
		{
			if(balls[nIndex].active == false)
			{
				lastBallIndex = nIndex;
				return balls[nIndex];
			}
			nIndex++;
			if(nIndex >= balls.Length)
			{
				nIndex = 0;
			}
		}
		return null;
	}
	
	public void startNewGame()
	{
		// Clears per-game state; both TapToStart and CountIn call this on entry.
		m_bEndOfGameSoundPlayed = false;
		
		m_fSpawnDelay = 0.0f;
		m_fGameTimer = 0.0f;
		resetScore();
	
		if(powerBar != null)
		{
			powerBar.setPower(0.0f);
			powerBar.setTarget(0.5f);
		}
		
		if(balls != null)
		{
			// Hides every pooled ball, including any left over from the previous game.
			foreach(GameObject ball in balls)
			{
				ball.SetActiveRecursively(false);
			}
		}
	}
	
	public void endOfGame()
	{
		// This stops the clock and bin spawning in UpdateLogic. The spawners are told the game is
		// over and the score is published.
		m_bInProgress = false;
	
		foreach(BinSpawnerScript spawn in spawnPositions)
		{
			spawn.gameOver();
		}
		// Update the final score
		updateFinalScore();
	}

	public override void UpdateLogic ()
	{
		base.UpdateLogic();
		stateMachine.Update(Time.deltaTime);
		
		// The clock and spawning run only between StartGame and endOfGame.
		if(m_bInProgress == true)
		{
			m_fGameTimer += Time.deltaTime;
			
			spawnBins();	
		
			if(spawnDelay != null)
			{
				spawnDelay.text = m_fSpawnDelay.ToString();
			}
		}
		
		// Escape sets the pause flag; the menu is shown only when pause menus are enabled,
		// otherwise the game pauses with no menu.
		if(Input.GetKeyDown(KeyCode.Escape) && pauseMenu != null) 
		{ 
			Globals.GamePaused = true;
			if(Globals.enablePauseMenu == true)
			{
					pauseMenu.gameObject.SetActiveRecursively(true);
			}
		}
		else if(pauseMenu != null && pauseMenu.gameObject.active == true)
		{
			// On frames without Escape, a visible pause menu is hidden again here.
			pauseMenu.gameObject.SetActiveRecursively(false); 
		}
	
	}
	
	public override void UpdatePause()
	{
		base.UpdatePause();
		// Escape here resumes the game, so the key toggles pause.
		if(Input.GetKeyDown(KeyCode.Escape)) 
		{ 
			Globals.GamePaused = false;
			if(pauseMenu != null)
			{
				pauseMenu.gameObject.SetActiveRecursively(false); 
			}
		}
	}
	
	
	void spawnBins()
	{
			
		
		int totalAvailable = 0;
		int totalAlive = 0;
		
		// how many bins are allowed to be alive or ready to be alive
		int nActiveBins = ((int)(m_fGameTimer / levelUpTime)) + 1;
		
		// nActiveBins is whole levels elapsed plus one; for example, 25 s with levelUpTime 10
		// gives 3. The cap holds it at MaxBins once the clock passes (MaxBins - 1) * levelUpTime.
		if( nActiveBins > MaxBins)
		{
			nActiveBins = MaxBins;
		}
		
		// Inactive spawners are collected as candidates, and active ones that are still armed
		// count toward the alive limit. Disarmed bins count toward neither.
		foreach(BinSpawnerScript spawn in spawnPositions)
		{
			
			if(spawn.isActive() == false)
			{
				inactiveSpawners[totalAvailable] = spawn;
				totalAvailable++;
			}
			// also count alive bins as well so only the number 
			// of allowable bins are active at any given time;
			else if (spawn.isDisarmed() == false)
			{
				totalAlive++;
			}
		}
		
		// A bin is armed only when the count is under the limit and the delay has run out. The
		// delay counts down only on frames where this test fails, so it keeps counting while the
		// limit is reached.
		if(totalAlive < nActiveBins && m_fSpawnDelay <= 0)
		{
			// do we have at least 1 spawner
			if(totalAvailable > 0)
			{
				// Picks uniformly among this frame's inactive spawners, then restarts the delay at
				// binDelayTime.
				int random = UnityEngine.Random.Range(0,totalAvailable);
				inactiveSpawners[random].Activate();
				m_fSpawnDelay = binDelayTime;
			}
		} 
		else
		{
			m_fSpawnDelay -= Time.deltaTime;
		}
	}
	
	public override void addShot()
	{
		base.addShot();
		
		// A shot costs 100 points only when the score is above 100; for example, 250 drops to 150,
		// while 100 stays at 100.
		if(m_TotalScore > 100)
		{
			m_TotalScore -= 100;	
		}
		
	}
	
	public void addSuccess(int score)
	{
		// Counts the success through the base hook, then adds the points supplied by the caller.
		addSuccess();
		
		m_TotalScore += score;
	}

	
	 
	//--------------------------------------------------
	//
	//
	public class state_TapToStart : State<BinGame_Script>
	{
		
		public override void Enter(BinGame_Script entity)
		{
			// sent start new game message
			entity.startNewGame();
			
			if(entity.countDown != null)
			{
				entity.countDown.setText("TAP\nTO START");
			}
		}
		
		
		public override void Execute(BinGame_Script entity, float fTime)
		{
			// The game starts when the button is released, not when it is pressed.
			if(Input.GetMouseButtonUp(0) == true)
			{
				entity.stateMachine.ChangeState(CountIn);
			}
		}
		
		
		public override void Exit(BinGame_Script entity)
		{
			if(entity.countDown != null)
			{
				entity.countDown.setText(string.Empty);
			}
		}
		
	}
	
	public class state_CountIn : State<BinGame_Script>
	{
		
		
		public override void Enter(BinGame_Script entity)
		{
			entity.startNewGame();
			// send start new game message
			entity.m_fTimer = 3.0f;
			// start countdown
			if(entity.countDown != null)
			{
				entity.countDown.setTime(3.0f);
			}
		}
		
		
		public override void Execute(BinGame_Script entity, float fTime)
		{
			
			// The local three-second timer decides only when no CountDown is assigned; otherwise
			// the CountDown's own time decides.
			entity.m_fTimer -= Time.deltaTime;						
			// if we are showing a count down then check if it has finished.
			if(entity.countDown != null)
			{
				if(entity.countDown.getTime() <= 0.0f)
				{
					entity.stateMachine.ChangeState(StartGame);
				}
			}
			// otherwise use local timer
			else
			{
				if(entity.m_fTimer <= 0.0f)
				{
					entity.stateMachine.ChangeState(StartGame);
				}
			}
			
		}
		
		
		public override void Exit(BinGame_Script entity)
		{
			if(entity.countDown != null)
			{
				entity.countDown.setText(string.Empty);
			}
		}
	}
	
	public class state_StartGame : State<BinGame_Script>
	{
		
		public override void Enter(BinGame_Script entity)
		{
			// Turns on the clock and spawning, then moves straight to TakeThrow, so this state
			// only passes through.
			entity.m_bInProgress = true;
			entity.PlayStartGameSound();
			entity.stateMachine.ChangeState(TakeThrow);
		}
		
		public override void Execute(BinGame_Script entity, float fTime)
		{
			
		}
		
		
		public override void Exit(BinGame_Script entity)
		{
			
		}
	}
	
	public class state_TakeThrow : State<BinGame_Script>
	{
		
		public override void Enter(BinGame_Script entity)
		{
			// generate new ball
			entity.createBall();
		}
		
		public override void Execute(BinGame_Script entity, float fTime)
		{
		}
		
		
		public override void Exit(BinGame_Script entity)
		{
			
		}
		
		public override bool OnMessage (BinGame_Script entity, Message msg)
		{
			// A thrown ball counts as a shot and moves to Watch, so no new ball is created until
			// TimeBetweenShots has passed.
			if(msg.m_Hash == Messages.BallThrown)
			{
				entity.addShot();
				entity.stateMachine.ChangeState(Watch);
				return true;
			}
			
			// Game over is accepted here and in Watch, the two states that are active during play.
			if(msg.m_Hash == Messages.GameOver)
			{
				entity.stateMachine.ChangeState(EndOfGame);
				return true;
			}
			
			return false;
		}
	}
	
	public class state_Watch : State<BinGame_Script>
	{
	
		public override void Enter(BinGame_Script entity)
		{
			// Gap before TakeThrow creates the next ball.
			entity.m_fShotDelay = entity.TimeBetweenShots;
			
		}
		
		public override void Execute(BinGame_Script entity, float fTime)
		{
			entity.m_fShotDelay -= Time.deltaTime;
			if(entity.m_fShotDelay < 0.0f)
			{
				entity.stateMachine.ChangeState(TakeThrow);
			}
			
		}
		
		
		public override void Exit(BinGame_Script entity)
		{
			
		}
		
		public override bool OnMessage (BinGame_Script entity, Message msg)
		{
			if(msg.m_Hash == Messages.GameOver)
			{
				entity.stateMachine.ChangeState(EndOfGame);
				return true;
			}
			return false;
		}
	}
	
	public class state_EndOfGame : State<BinGame_Script>
	{
		
	
		public override void Enter(BinGame_Script entity)
		{
			// Four seconds of GAME OVER text before the scores scene loads.
			entity.m_fShotDelay = 4.0f;
			entity.endOfGame();
			if(entity.countDown != null)
			{
				entity.countDown.setText("GAME OVER!");
			}
		}
		
		public override void Execute(BinGame_Script entity, float fTime)
		{
			entity.m_fShotDelay -= Time.deltaTime;
			if(entity.m_fShotDelay < 0.0f)
			{
				entity.stateMachine.ChangeState(ShowScores);
			}
		}
		
		public override void Exit(BinGame_Script entity)
		{
			if(entity.countDown != null)
			{
				entity.countDown.setText(string.Empty);
			}
		}
	}
	
	// Show the scores screen
	public class state_ShowScores : State<BinGame_Script>
	{
		
	
		public override void Enter(BinGame_Script entity)
		{
			// endOfGame runs again here after EndOfGame's entry, so displayScore holds the final
			// values as the scene loads.
			entity.endOfGame();
			Application.LoadLevel("Scores Scene");
		}
		
		public override void Execute(BinGame_Script entity, float fTime)
		{
			
		}
		
		public override void Exit(BinGame_Script entity)
		{
			
		}
		
		public override bool OnMessage (BinGame_Script entity, Message msg)
		{
			// PlayAgain returns to TapToStart; any other message goes to the base state's handler.
			if(msg.m_Hash == Messages.PlayAgain) // user has selected tap to play again
			{
				entity.stateMachine.ChangeState(TapToStart);
				return true;
			}
			return base.OnMessage(entity,msg);
			
		}
	}
	
}
