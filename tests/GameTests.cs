/*
 * Plays rounds of the three game types in the Indoor and Bins scenes through taps, throws and
 * waits, and also calls scoring, power-up and bin methods straight on the scripts, checking
 * scores, multipliers, labels, logged sounds and scene changes. Ball and PooledBall find ball
 * scripts among the host's objects, and Judge stands in for a game so a ball's calls read as text.
 * Several tests shorten times or counts on the scripts before the round starts so it ends quickly.
 * As the bin test's samples show, 15 frames make half a second, so a frame is 1/30 s.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	// Reports each judged crossing and finished shot, standing in for the game a ball tells.
	class Judge : BaseGameScript
	{
		public string calls = string.Empty;

		public override void updateScore(bool bScore, BasketBall_Script ball)
		{
			calls += bScore ? "hit " : "miss ";
		}

		public override bool HandleMessage(Message msg)
		{
			calls += msg.m_Hash == Messages.Finished ? "finished " : string.Empty;
			return true;
		}
	}

	// The ball waiting to be thrown: the last one made that is still kinematic.
	static BasketBall_Script Ball()
	{
		return Host.objects.Where(go => go.active && go.GetComponent<BasketBall_Script>() != null)
			.Select(go => go.GetComponent<BasketBall_Script>()).Last(ball => ball.rigidbody.isKinematic);
	}

	static BasketBall_Script PooledBall()
	{
		// Takes the first ball script in the host's list whether or not its object is active, for
		// tests that call scoring directly and never throw.
		return Host.objects.Select(go => go.GetComponent<BasketBall_Script>()).First(ball => ball != null);
	}

	static bool HasPowerUp(BasketBall_Script ball)
	{
		return ball.getFireBall() || ball.getMagicBall() || ball.getSimplifyBall() || ball.getTimeBall();
	}

	static string Notes()
	{
		// Joins the texts of the score notes still showing, so several notes read as one string.
		return string.Join(" ", Host.objects.Where(go => go.active && go.name == "ScoreItem(Clone)").Select(go => go.GetComponent<GUIText>().text));
	}

	static string Label(string name)
	{
		return Get<GUIText>(name).text;
	}

	static bool Active(string name)
	{
		// Relies on Find returning only active objects, as it does in Unity.
		return GameObject.Find(name) != null;
	}

	static Game_Script StartRound(Settings.GameTypes type)
	{
		Settings.GameType = type;
		Load("Indoor Scene");
		// The tap starts the count-down and 3.5 s covers it, so the ball is ready to throw on
		// return.
		Run("tap", "wait 3.5");
		return Get<Game_Script>("Game");
	}

	[Fact]
	public void BasketballRoundScoresMissesAndTurnsTheShot()
	{
		Load("Indoor Scene");
		Game_Script game = Get<Game_Script>("Game");
		Assert.Equal("TAP\nTO START", Label("CountDown"));
		Run("tap");
		Assert.Equal("2", Get<GUITexture>("CountDown").texture.name);
		Run("wait 3.5");
		Assert.False(Active("CountDown"));
		BasketBall_Script first = Ball();
		TakeLog();
		// A throw at 0.75 power scores and one at 0.3 misses; the tests below use these two values
		// for a sure hit and a sure miss.
		Run("throw 0.75");
		Assert.Contains("Power bar: 0.75", TakeLog());
		Run("wait 1.1");
		AnimatedInfo note = Get<AnimatedInfo>("ScoreItem");
		float y = note.transform.position.y;
		Player.Frames(3);
		Assert.True(note.transform.position.y > y);
		Assert.Equal("SCORE", Notes());
		Assert.Equal(1250, game.getTotalScore());
		Run("wait 3");
		Assert.False(note.gameObject.active);
		Assert.Equal("1250", Label("TotalScore"));
		Assert.Equal("01", Label("Hoops"));
		Run("throw 0.3", "wait 1.2");
		Assert.Equal("MISS", Notes());
		Assert.Equal(1250, game.getTotalScore());
		Assert.Equal("02", Label("Shots"));
		Assert.Equal(Quaternion.identity, GameObject.Find("ShotRotator").transform.rotation);
		Run("throw 0.75", "wait 1.2");
		Assert.NotEqual(Quaternion.identity, GameObject.Find("ShotRotator").transform.rotation);
		Run("throw 0.75", "wait 1.2");
		// The miss took the multiplier back to 1, so the two hits after it add 1250 and 2500.
		Assert.Equal(5000, game.getTotalScore());
		Assert.Equal("03", Label("Hoops"));
		Assert.False(first.rigidbody.isKinematic);
		first.SendMessage(Messages.Reset);
		Assert.True(first.rigidbody.isKinematic);
	}

	[Fact]
	public void PowerUpBallStartsItsEffectOnScoringAndFailsOnAMiss()
	{
		Settings.GameType = Settings.GameTypes.Traditional;
		Load("Indoor Scene");
		Game_Script game = Get<Game_Script>("Game");
		// With powerUpFreq at 1 the first ball carries a power-up; later ones need not, so the
		// loop below throws hits until one does.
		game.powerUpFreq = 1;
		Run("tap", "wait 3.5");
		BasketBall_Script ball = Ball();
		Assert.True(HasPowerUp(ball));
		float clock = game.getGameTime();
		TakeLog();
		Run("throw 0.75", "wait 1.2");
		Assert.Contains("Sound: power-up success", TakeLog());
		// Checks the effect of whichever power-up the ball had: the fire or magic hoop shown, the
		// hoop scaled up, or more time on the clock.
		Assert.True(ball.getFireBall() ? Active("HoopFire") : ball.getMagicBall() ? Active("HoopMagic")
			: ball.getSimplifyBall() ? game.currentCourt.hoopAndNetRoot.transform.localScale.x > 1 : game.getGameTime() > clock);
		while (!HasPowerUp(Ball()))
		{
			Run("throw 0.75", "wait 1.2");
		}
		TakeLog();
		Run("throw 0.3", "wait 1.2");
		Assert.Contains("Sound: power-up fail", TakeLog());
	}

	[Fact]
	public void PauseStopsTheRoundUntilEscapeOrResumeAndQuitLeaves()
	{
		foreach (string scene in new[] { "Indoor Scene", "Bins Scene" })
		{
			Load(scene);
			Run("tap", "wait 3.5", "escape");
			string clock = Label("Seconds");
			// Two seconds while paused leave the clock label as it was, since the time scale is 0.
			Run("wait 2");
			Assert.True(Globals.GamePaused);
			Assert.Equal(0, Time.timeScale);
			Assert.True(Active("PausePanel"));
			Assert.Equal(clock, Label("Seconds"));
			Run("escape");
			Assert.False(Globals.GamePaused);
			Assert.Equal(1, Time.timeScale);
			Assert.False(Active("PausePanel"));
			Run("escape", "tap Resume");
			Assert.False(Globals.GamePaused);
			Assert.False(Active("PausePanel"));
			Run("escape", "tap Quit");
			Assert.Equal("FrontEnd Scene", Host.scene);
			Assert.False(Globals.GamePaused);
		}
	}

	[Fact]
	public void HasBinsRoundDefusesScoresAndEndsWhenABinExplodes()
	{
		Settings.GameType = Settings.GameTypes.BinChallenge;
		Load("Bins Scene");
		BinGame_Script game = Get<BinGame_Script>("BinGame");
		// A level-up every 2 s up to 2 bins keeps the round short.
		game.levelUpTime = 2;
		game.MaxBins = 2;
		Run("tap", "wait 3.5");
		BinScript bin = Get<BinScript>("Bin");
		Assert.Equal("bin stage 2", bin.renderer.sharedMaterial.name);
		Run("knock Bin");
		Assert.False(bin.gameObject.active);
		int score = game.getTotalScore();
		Assert.True(score > 9000);
		// The knock scores the bin's time left times 1000, so a score above 9000 means more than 9
		// s were left.
		Assert.Equal((int)(bin.getTimer() * 1000), score);
		Assert.Equal("01", Label("Hoops"));
		Run("throw 0.5");
		// A throw costs 100 of the score.
		Assert.Equal(score - 100, game.getTotalScore());
		Run("wait 4");
		Assert.Equal(2, Host.objects.Count(go => go.active && go.GetComponent<BinScript>() != null));
		// A bin with no fire effect to sound its fuse still goes off.
		foreach (GameObject go in Host.objects.Where(go => go.active && go.GetComponent<BinScript>() != null))
		{
			go.GetComponent<BinScript>().fireEffect = null;
		}
		TakeLog();
		// In 7 s the fuses run out and the round ends; 4 s later the scores scene holds the total
		// less the one throw.
		Run("wait 7");
		Assert.Contains("Detonator: explosion at", TakeLog());
		Assert.Equal("GAME OVER!", Label("CountDown"));
		Run("wait 4");
		Assert.Equal("Scores Scene", Host.scene);
		Assert.Equal(score - 100, ScoreMenusScript.displayScore.ArcadeScore);
	}

	[Fact]
	public void TraditionalRoundEndsWhenTimeIsUpOrAfter25Shots()
	{
		Settings.GameType = Settings.GameTypes.Traditional;
		Load("Indoor Scene");
		// A 2 s game runs out while the first ball is in the air, and its hoop still counts.
		Get<Game_Script>("Game").GameTime = 2;
		Run("tap", "wait 3.5", "throw 0.75", "wait 1.5");
		Assert.Equal("TIMES UP!", Label("CountDown"));
		Run("wait 4");
		Assert.Equal("Scores Scene", Host.scene);
		Assert.Equal(1, ScoreMenusScript.displayScore.HoopsScored);
		Game_Script game = StartRound(Settings.GameTypes.Traditional);
		for (int i = 0; i < 24; i++)
		{
			// Throws at 0.3 power count as shots without scoring.
			Run("throw 0.3", "wait 1.2");
		}
		Assert.Equal(24, game.getShotsTaken());
		// The round ends even with no count-down display to say so.
		game.countDown = null;
		Run("throw 0.3", "wait 5");
		Assert.Equal("Scores Scene", Host.scene);
		Assert.Equal(25, ScoreMenusScript.displayScore.ShotsTaken);
	}

	[Fact]
	public void ScoringRunsAndMultiplierRiseToTenAndFallByOnePerMiss()
	{
		Game_Script.ScoringRun run = new Game_Script.ScoringRun();
		// Each addScore returns the base times a multiplier that rises by one, 1000, 2000 and
		// 3000, and m_Score holds their sum, 6000.
		Assert.Equal(1000, run.addScore(1000));
		Assert.Equal(2000, run.addScore(1000));
		Assert.Equal(3000, run.addScore(1000));
		Assert.Equal(6000, run.m_Score);
		Load("Indoor Scene");
		Game_Script game = Get<Game_Script>("Game");
		BasketBall_Script ball = PooledBall();
		string gains = string.Empty;
		// Eleven hits take the multiplier to its cap of 10 (gains 1 to 10, then 10 again); a miss
		// drops it to 9 for the next hit, which lifts it back to 10; ten misses then take it down
		// only to 1, so the last hit gains 1. Misses add no entry.
		foreach (char shot in "hhhhhhhhhhhmhmmmmmmmmmmh")
		{
			int before = game.getTotalScore();
			game.updateScore(shot == 'h', ball);
			// Gains are divided by 1250, the worth of a hit at multiplier 1 in this scene.
			gains += shot == 'h' ? (game.getTotalScore() - before) / 1250 + " " : string.Empty;
		}
		Assert.Equal("1 2 3 4 5 6 7 8 9 10 10 9 1 ", gains);
	}

	[Fact]
	public void ChoosePowerUpKeepsThePickedWeightAndDoublesTheOthers()
	{
		Load("Indoor Scene");
		Game_Script game = Get<Game_Script>("Game");
		BasketBall_Script ball = PooledBall();
		string[] names = { "fireBias", "magicBias", "simplifyBias", "timeBias" };
		FieldInfo[] biases = names.Select(n => typeof(Game_Script).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance)).ToArray();
		MethodInfo choose = typeof(Game_Script).GetMethod("choosePowerUp", BindingFlags.NonPublic | BindingFlags.Instance);
		bool[] seen = new bool[4];
		// Each pick keeps the picked power-up's weight and doubles the other three; twelve picks
		// must between them choose all four.
		for (int i = 0; i < 12; i++)
		{
			int[] before = biases.Select(f => (int)f.GetValue(game)).ToArray();
			ball.reset();
			choose.Invoke(game, new object[] { ball });
			bool[] picked = { ball.getFireBall(), ball.getMagicBall(), ball.getSimplifyBall(), ball.getTimeBall() };
			Assert.Single(picked, p => p);
			for (int k = 0; k < 4; k++)
			{
				Assert.Equal(picked[k] ? before[k] : 2 * before[k], (int)biases[k].GetValue(game));
				seen[k] |= picked[k];
			}
		}
		Assert.DoesNotContain(false, seen);
	}

	[Fact]
	public void PowerUpsStartTheirEffectsWhenScored()
	{
		Game_Script game = StartRound(Settings.GameTypes.Traditional);
		BasketBall_Script ball = Ball();
		Transform hoop = game.currentCourt.hoopAndNetRoot.transform;
		float clock = game.getGameTime();
		ball.reset();
		ball.setTimeBall();
		game.updateScore(true, ball);
		Assert.Equal(clock + 5, game.getGameTime(), 3);
		ball.reset();
		ball.setFireBall();
		game.updateScore(true, ball);
		Assert.True(Active("HoopFire"));
		ball.reset();
		game.updateScore(true, ball);
		// Third hit in a run: 1250 times 3, doubled by fire.
		Assert.Contains("3750 x 2", Notes());
		// The total adds the first two hits, 1250 and 2500, to the doubled 7500.
		Assert.Equal(1250 + 2500 + 7500, game.getTotalScore());
		ball.setMagicBall();
		game.updateScore(true, ball);
		Assert.True(Active("HoopMagic"));
		ball.reset();
		ball.setSimplifyBall();
		game.updateScore(true, ball);
		// At 30 frames a second the hoop is at double scale after 1.5 s, and 5 s later the fire,
		// magic and simplify effects are all over.
		Player.Frames(45);
		Assert.Equal(2, hoop.localScale.x);
		Player.Frames(150);
		Assert.False(Active("HoopFire"));
		Assert.False(Active("HoopMagic"));
		Assert.Equal(1, hoop.localScale.x);
		ball.reset();
		ball.setMagicBall();
		TakeLog();
		game.updateScore(false, ball);
		Assert.Contains("Sound: power-up fail", TakeLog());
	}

	[Fact]
	public void ThrowSpeedFollowsThePowerCurveAndALongHoldIsCancelled()
	{
		Game_Script game = StartRound(Settings.GameTypes.Arcade);
		for (int i = 0; i < 3; i++)
		{
			BasketBall_Script ball = Ball();
			// Power 0, the optimal power and 1 give the minimum, optimal and maximum launch
			// speeds.
			float[] powers = { 0, ball.OptimalPower, 1 };
			float[] speeds = { ball.MinVelocity, ball.OptimalVelocity, ball.MaxVelocity };
			Player.Throw(powers[i], 0.5f);
			Assert.Equal(speeds[i], ball.rigidbody.velocity.magnitude, 3);
			Run("wait 1.2");
		}
		// A court throw heads for the point 6.5 units ahead of the camera under the release.
		BasketBall_Script aimed = Ball();
		Vector3 from = aimed.transform.position;
		Player.Throw(0.75f, 0.3f);
		// The release point is 30% across and 10% up plus 0.75 of the longest stroke, taken 6.5
		// units into the scene.
		Vector3 to = aimed.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.3f, Screen.height * 0.1f + 0.75f * aimed.MaxStrokeLength, 6.5f)) - from;
		Vector3 v = aimed.rigidbody.velocity;
		// The ground-plane cross product of aim and velocity, over both lengths, is the sine of
		// the angle between them, so 0 means the throw lies along the aim's horizontal line.
		Assert.Equal(0, (to.x * v.z - to.z * v.x) / Mathf.Sqrt((to.x * to.x + to.z * to.z) * (v.x * v.x + v.z * v.z)), 3);
		// A ball that comes to rest above the floor ends its shot after a second.
		Judge judge = new GameObject("Judge").AddComponent<Judge>();
		aimed.MainGameScript = judge;
		aimed.rigidbody.useGravity = false;
		aimed.rigidbody.velocity = Vector3.zero;
		Run("wait 1.2");
		Assert.Equal("finished ", judge.calls);
		BasketBall_Script held = Ball();
		TakeLog();
		// Press low, drag to y 455 and hold for 35 frames, a little over a second: the long hold
		// is cancelled, so the ball stays kinematic, no throw sound plays and the count stays at
		// the four shots thrown before.
		Host.SetMouse(new Vector3(240, 80, 0), true);
		Player.Frames(1);
		Host.SetMouse(new Vector3(240, 455, 0), true);
		Player.Frames(35);
		Host.SetMouse(new Vector3(240, 455, 0), false);
		Player.Frames(5);
		Assert.True(held.rigidbody.isKinematic);
		Assert.Equal(4, game.getShotsTaken());
		Assert.DoesNotContain("Sound: throw", TakeLog());
	}

	[Fact]
	public void BallScoresOnlyFallingThroughTheHoopOncePerShot()
	{
		Load("Indoor Scene");
		Transform hoop = Get<Game_Script>("Game").currentCourt.hoopAndNetRoot.transform;
		BasketBall_Script ball = PooledBall();
		Judge judge = new GameObject("Judge").AddComponent<Judge>();
		ball.MainGameScript = judge;
		// The hoop is at height 2; a hit needs to pass within 0.24 times its scale of its centre.
		void Drop(float x, float fromY, float toY, float speed)
		{
			ball.clearScore();
			ball.rigidbody.velocity = new Vector3(0, speed, 0);
			ball.transform.position = new Vector3(x, fromY, 0);
			ball.checkForScore();
			ball.transform.position = new Vector3(x, toY, 0);
			ball.checkForScore();
			// The repeated check shows a shot is judged only once.
			ball.checkForScore();
		}
		// Falling at 0.2 from the centre is inside 0.24 and hits; 0.3 misses; rising balls are not
		// judged, so the two upward drops add nothing. At scale 2 the reach is 0.48: 0.3 hits and
		// 0.5 misses.
		Drop(0.2f, 2.1f, 1.9f, -1);
		Drop(0.3f, 2.1f, 1.9f, -1);
		Drop(0, 1.8f, 1.9f, 1);
		Drop(0, 1.9f, 2.1f, 1);
		hoop.localScale = new Vector3(2, 2, 2);
		Drop(0.3f, 2.1f, 1.9f, -1);
		Drop(0.5f, 2.1f, 1.9f, -1);
		Assert.Equal("hit miss hit miss ", judge.calls);
	}

	[Fact]
	public void BinThrowCostsHundredOnlyAboveHundred()
	{
		Load("Bins Scene");
		BinGame_Script game = Get<BinGame_Script>("BinGame");
		// From 250 each shot costs 100 while the score is above 100, giving 150 then 50, then
		// nothing at 50; adding 50 makes 100, which is not above 100, so the last shot is free.
		// Every shot is still counted.
		game.addSuccess(250);
		string totals = string.Empty;
		for (int i = 0; i < 3; i++)
		{
			game.addShot();
			totals += game.getTotalScore() + " ";
		}
		game.addSuccess(50);
		game.addShot();
		Assert.Equal("150 50 50 100", totals + game.getTotalScore());
		Assert.Equal(4, game.getShotsTaken());
	}

	[Fact]
	public void BinCountsDownInThirdsAndTiltingDisarmsItOnce()
	{
		Settings.GameType = Settings.GameTypes.BinChallenge;
		Load("Bins Scene");
		BinGame_Script game = Get<BinGame_Script>("BinGame");
		Run("tap", "wait 3.5");
		BinScript bin = Get<BinScript>("Bin");
		// A 6 s fuse in thirds: stage 2 with over 4 s left, stage 1 with 2 to 4 s, stage 0 with
		// fire under 2 s; the label rounds 1.5 s up to 2.
		bin.detonatorTime = 6;
		bin.armBomb();
		string stages = string.Empty;
		// Sampled at 5.5, 3.5 and 1.5 s left.
		foreach (int frames in new[] { 15, 60, 60 })
		{
			Player.Frames(frames);
			stages += bin.renderer.sharedMaterial.name + (Active("Fire") ? " fire" : string.Empty) + ", ";
		}
		Assert.Equal("bin stage 2, bin stage 1, bin stage 0 (fire) fire, ", stages);
		Assert.Equal("2", bin.timeText.text);
		Quaternion standing = bin.transform.rotation;
		// A 45 degree tilt does not disarm the bin; 70 degrees does, scoring once, with over 1 s
		// left since the score is above 1000.
		bin.transform.rotation = Quaternion.AngleAxis(45, new Vector3(1, 0, 0)) * standing;
		Player.Frames(2);
		Assert.False(bin.isDisarmed());
		bin.transform.rotation = Quaternion.AngleAxis(70, new Vector3(1, 0, 0)) * standing;
		Player.Frames(2);
		int score = game.getTotalScore();
		Assert.True(bin.isDisarmed());
		Assert.True(score > 1000);
		// For the next second the score stays put; the bin is not yet flat, and it goes away
		// within 20 more frames.
		Player.Frames(30);
		Assert.Equal(score, game.getTotalScore());
		Assert.False(bin.getIsFlat());
		Assert.True(bin.gameObject.active);
		Player.Frames(20);
		Assert.False(bin.gameObject.active);
		Run("wait 1");
		// A bin with no fire effect, tilted past the disarm angle, is marked flat on a later frame.
		BinScript next = Get<BinScript>("Bin");
		next.fireEffect = null;
		next.transform.rotation = Quaternion.AngleAxis(70, new Vector3(1, 0, 0)) * next.transform.rotation;
		Player.Frames(2);
		Assert.Equal(score + (int)(next.getTimer() * 1000), game.getTotalScore());
		Run("knock Bin");
		Assert.True(next.getIsFlat());
		Assert.False(next.gameObject.active);
	}

	[Fact]
	public void CountDownBeepsAndShowsEachSecondThenHides()
	{
		Load("Indoor Scene");
		CountDown countDown = Get<CountDown>("CountDown");
		TakeLog();
		// With 3 s set: 2.5 s left shows 2, 1.5 shows 1, 0.5 shows Go and -0.5 hides it, and three
		// blips are logged.
		countDown.setTime(3);
		string shown = string.Empty;
		// Sampled at 2.5, 1.5, 0.5 and -0.5 s.
		for (int i = 0; i < 4; i++)
		{
			Player.Frames(i == 0 ? 15 : 30);
			shown += countDown.guiTexture.enabled ? countDown.guiTexture.texture.name + " " : "hidden";
		}
		Player.Frames(30);
		Assert.Equal("2 1 Go hidden", shown);
		Assert.Equal(3, Regex.Matches(TakeLog(), "Sound: blip").Count);
	}

	[Fact]
	public void ScoreboardRoundsSecondsUpAndCountsTheScoreUp()
	{
		Settings.GameType = Settings.GameTypes.Traditional;
		Load("Indoor Scene");
		Game_Script game = Get<Game_Script>("Game");
		string clocks = string.Empty;
		// The clock rounds up: 59.2 s shows 01:00 and 0.5 s shows 00:01, while a negative time
		// shows 00:00.
		foreach (float time in new[] { 59.2f, 0.5f, -3 })
		{
			game.GameTime = time;
			game.startNewGame();
			Player.Frames(1);
			clocks += Label("Minutes") + ":" + Label("Seconds") + " ";
		}
		Assert.Equal("01:00 00:01 00:00 ", clocks);
		Settings.GameType = Settings.GameTypes.Arcade;
		// An arcade hit is worth 1250 and the label counts up 100 a frame, so it takes 13 frames:
		// 100 to 1200, then 1250.
		game.updateScore(true, PooledBall());
		string shown = string.Empty;
		for (int i = 0; i < 13; i++)
		{
			Player.Frames(1);
			shown += Label("TotalScore") + " ";
		}
		Assert.Equal("100 200 300 400 500 600 700 800 900 1000 1100 1200 1250 ", shown);
		game.resetScore();
		Player.Frames(1);
		Assert.Equal("0", Label("TotalScore"));
	}
}
