/*
 * Base timeline for inspector-configured animations: Begin resets the clock, and each Play turns
 * elapsed time minus Delay into a fraction of Duration clamped to 0–1 in m_fInterp, which
 * subclasses read to apply their blend. isFinished first returns true on the call after the end
 * time is reached, so one extra frame plays at the final value.
 */
using UnityEngine;

public class BaseAnim : ScriptableObject
{
	public bool isBaseAnim = true;
	protected float m_fTime = 0.0f;
	[ SerializeField ] public float Duration = 1.0f;
	public float Delay = 0.0f; 
	protected float m_fInterp = 0.0f;
	protected bool m_bFirstFrame = true;
	protected bool m_bLastFrame = false;
	public enum eBlendMethod
	{
		Linear ,
		EaseInOut ,
	}
	[SerializeField] public eBlendMethod BlendMethod = eBlendMethod.Linear ;	
	
	public BaseAnim( )
	{
		Duration = 1.0f ;
	}
	
	public virtual void Initialise( GameObject gameObject )
	{
		
	}

	public virtual void Begin( GameObject gameObject )
	{
		m_fTime = 0.0f ;
	   	m_bFirstFrame = true ;
		m_bLastFrame = false ;
		m_fInterp = 0.0f ;
	}
	
    public virtual void Play( GameObject gameObject )
	{
		// Uses the time from before this frame's step, so the first Play after Begin gives 0.
		m_fInterp = ( m_fTime - Delay ) / Duration ;
		m_fInterp = Mathf.Clamp( m_fInterp , 0.0f , 1.0f );
		if( m_bFirstFrame == false )
		{
			m_fTime += Time.deltaTime ;
		}
		m_bFirstFrame = false ;
	}
	
	public virtual void setPosition( GameObject gameObject , float fValue )
	{
		m_fInterp = fValue ;	
		// Maps the fraction back to a time, e.g. Delay 0.5, Duration 2 and fValue 0.25 give 1.0.
		m_fTime = Delay + Duration * fValue ;
		m_bFirstFrame = false ;
	}
	
	public bool isFinished()
	{
		if( m_fTime >= Duration + Delay )
		{
			if( m_bLastFrame == false )
			{
				m_bLastFrame = true ;
				return false ;
			}
			return true ;
		}
		return false ;
		
	}
}
