/*
 * Holds the shot, success, score and time counters that a game mode updates, plus overridable
 * hooks for shots and successes. updateFinalScore copies the counters into scoreInstance and
 * publishes it through ScoreMenusScript.displayScore for the score screen to read.
 */
using UnityEngine;

public class BaseGameScript : Entity 
{
	
	protected int m_nShotsTaken;
	protected int m_TotalScore;
	protected bool m_bInProgress;
	protected int m_nSuccesfull;
	protected float m_fGameTimer;
	protected ScoreInstance scoreInstance;
		
	public virtual void updateScore(bool bScore, BasketBall_Script ball)
	{
	}
	
	
	
	
	/// <summary>
	/// scoreInstance must already be assigned before this runs; BinGame_Script does that in Start.
	/// </summary>
	public void resetScore()
	{
		m_nSuccesfull = 0;
		m_nShotsTaken = 0;
		m_TotalScore = 0;
		
		scoreInstance.Reset();	
	}
	
	public void updateFinalScore()
	{
		scoreInstance.ArcadeScore = m_TotalScore;
		scoreInstance.ShotsTaken = m_nShotsTaken;
		scoreInstance.HoopsScored = m_nSuccesfull;
		scoreInstance.TimeTaken = m_fGameTimer;
		scoreInstance.SkillLevel = Settings.SkillLevel;
		
		ScoreMenusScript.displayScore = scoreInstance;	
	}
	
	
	
	public virtual void addShot()
	{
		m_nShotsTaken++;
	}

	public virtual void addSuccess()
	{
		m_nSuccesfull++;
	}
	
	public int getHoopsScored()
	{
		return m_nSuccesfull;
	}
	
	/// <summary>
	/// Returns the same counter as getHoopsScored.
	/// </summary>
	public int getSuccesfull()
	{
		return m_nSuccesfull;
	}
	
	public int getShotsTaken()
	{
		return m_nShotsTaken;
	}
	
	public int getTotalScore()
	{
		return m_TotalScore;
	}
	
	public float getGameTime()
	{
		return m_fGameTimer;
	}
	
}
