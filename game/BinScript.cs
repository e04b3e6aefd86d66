/*
 * Runs one bomb bin. armBomb starts a countdown from detonatorTime. While the bin is armed, Update
 * swaps materials by stage, shows the seconds left in the final stage, plays a warning sound and
 * reports an explosion to its spawner when time runs out. Tipping the bin over disarms it and
 * reports that instead, and a bin lying fully down is marked flat.
 */
using UnityEngine;

public class BinScript : Entity 
{

	[HideInInspector]
	public BinSpawnerScript binSpawner;
	
	public TextMesh timeText;

	
	public Material[] stageMaterials;
	public GameObject fireEffect;
	public AudioClip explodeSfx;
	public Detonator detontaor;

	bool m_bArmed; 
	bool m_bIsFlat;
	
	float m_fTimer;
	bool bSfxPlaying;

	bool m_bExploded;
	bool m_bGameOver;
	
	public float detonatorTime = 10.0f;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if(m_bArmed == true)
		{
			
			// Three equal stages are counted down. For example, with detonatorTime 10: timer 10
			// gives 3, clamped to 2; timer 5 gives 1; timer 3 gives 0, the last stage.
			float fStageTime = detonatorTime / 3.0f;
			int nIndex = Mathf.Clamp((int)(m_fTimer / fStageTime),0,2);
			
	
			if(m_bArmed && stageMaterials != null)
			{
				if(nIndex  < stageMaterials.Length)
				if(renderer.sharedMaterial != stageMaterials[nIndex])
				{
					renderer.sharedMaterial = stageMaterials[nIndex];		
					 // The fire effect turns on once the final stage's material is applied.
					 if(nIndex == 0 && fireEffect != null)
					{
						fireEffect.SetActiveRecursively(true);	
					}
				}
			}
				
			m_fTimer -= Time.deltaTime;				
			// Play explode sound shortly before the bomb goes off
			if(m_fTimer < 5.0f && explodeSfx != null && bSfxPlaying == false)
			{
				
				if(fireEffect != null)
				{
					if(fireEffect.audio != null)
					{
						fireEffect.audio.PlayOneShot(explodeSfx,1.0f);
						bSfxPlaying = true;
					}
				}
			}
			// m_bExploded limits the explosion message to one per arming.
			if(m_bArmed && m_fTimer < 0.0f && m_bExploded == false)
			{
				m_bExploded = true;
				SendMessage(binSpawner,Messages.BinExploded);
			}

			if(nIndex == 0 && timeText != null)
			{
				if(m_fTimer > 0.0f)
				{
					// Adding 1 before truncating rounds up, so 2.3 s left shows as 3.
					timeText.text = ((int)(m_fTimer + 1.0f)).ToString();
				}
				else
				{
					timeText.text = "0";
				}
			}
			
			Vector3 vOrientation = transform.rotation * Vector3.forward;
			// A forward y below 0.5 counts as tipped: the bin disarms and reports it once. Near 0,
			// the bin is also marked flat.
			if(vOrientation.y < 0.5f)
			{	
				if(binSpawner != null && m_bArmed == true)
				{
				
					m_bArmed = false;
					if(fireEffect != null)
					{
						fireEffect.SetActiveRecursively(false);
					}
					
					SendMessage(binSpawner,Messages.BinDiffused);
					
					if(bSfxPlaying == true)
					{
						fireEffect.audio.Stop();
					}
				}
				
				if (vOrientation.y <= 0.001f)
				{
					m_bIsFlat = true;
				}
			}	
		}
		else if((transform.rotation * Vector3.forward).y <= 0.001f)
		{
			// A bin disarmed on an earlier frame is marked flat once it lies down.
			m_bIsFlat = true;
		}
		
		
	}
	
	/// <summary>
	/// Resets all per-arming state, so one bin can be armed again after exploding or being
	/// disarmed.
	/// </summary>
	public void armBomb()
	{
		m_bArmed = true;
		m_bIsFlat = false;
		bSfxPlaying = false;
		m_fTimer = detonatorTime;
		m_bExploded = false;
		m_bGameOver = false;
		
		if(fireEffect != null)
		{
			fireEffect.SetActiveRecursively(false);
		}
		
		if(timeText != null)
		{
			timeText.text = string.Empty;
		}
		
	}
	
	//------------------------------------------------------
	//
	// returns true is bomb is flat (i.e. defused).
	//
	public bool getIsFlat()
	{
		return m_bIsFlat;
	}
	
	
	public bool isDisarmed()
	{
		return m_bArmed == false;
	}
	
	public void setGameOver()
	{
		m_bGameOver = true;
	
	}

	public float getTimer()
	{
		// Never returns a negative value, even after the timer runs past zero.
		return m_fTimer > 0.0f ? m_fTimer : 0.0f;
	}
	
}
