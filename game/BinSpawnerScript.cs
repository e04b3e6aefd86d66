/*
 * Spawns one bomb bin at a time from a pool and runs it through an InActive, Active and Disarmed
 * cycle. Start builds the pool and the state machine, so Activate, gameOver and the queries must
 * not run before it. Update passes each frame to the state machine, whose states call back into
 * createBin, removeBin and explodeBin and report results to binGameScript.
 */
using System;
using UnityEngine;

public class BinSpawnerScript : MonoBehaviour {

	private BinSpawnerStateMachine stateMachine;

	public BinScript[] binTypes;
	public Detonator detonator;
	[HideInInspector]
	public BinGame_Script binGameScript;



	/// <summary>
	/// Pool with one hidden instance per binTypes entry, built once in Start and reused rather than
	/// destroyed.
	/// </summary>
	private BinScript[] bins;
	private BinScript currentBin;
	private float m_fTimeSinceLastSpawn;
	private float m_fTimer;
	
	public float deadTimeout = 1.5f; 
	


	/// <summary>
	/// These state objects are static and shared by every spawner, so they keep no data of their
	/// own and work only through the entity passed in.
	/// </summary>
	public static State<BinSpawnerScript> InActive = new state_InActive(); 
	public static State<BinSpawnerScript> Active = new state_Active(); 
	public static State<BinSpawnerScript> Disarmed = new state_Disarmed(); 
	
	// Use this for initialization
	void Start () {
		stateMachine	= gameObject.AddComponent<BinSpawnerStateMachine>();
		stateMachine.setOwner(this);
		stateMachine.ChangeState(InActive);
		
		
		
		
		
		
		bins	= new BinScript[binTypes.Length];
		for(int i = 0; i < binTypes.Length; ++i){
			bins[i]	= (BinScript)Instantiate(binTypes[i]);
			bins[i].gameObject.SetActiveRecursively(false);
			bins[i].detontaor	= detonator;
		}
	}
	
	// Update is called once per frame
	void Update () {
		stateMachine.Update(Time.deltaTime);
	}
	
	/// <summary>
	/// Picks a pooled bin at random, puts it at the spawner's pose, and zeroes its velocity and
	/// spin so nothing carries over from its last use.
	/// </summary>
	void createBin(){
		int nRandom	= UnityEngine.Random.Range(0, bins.Length);
		currentBin = bins[nRandom];
		currentBin.binSpawner = this;
		currentBin.gameObject.SetActiveRecursively(true);
		currentBin.transform.rotation = transform.rotation;
		currentBin.transform.position = transform.position;
		currentBin.rigidbody.rotation = transform.rotation;
		currentBin.rigidbody.position = transform.position;
		currentBin.rigidbody.isKinematic = false;
		currentBin.rigidbody.velocity = Vector3.zero;
		currentBin.rigidbody.angularVelocity = Vector3.zero;
		currentBin.rigidbody.AddForce(Vector3.zero, ForceMode.VelocityChange);
		currentBin.rigidbody.AddTorque(Vector3.zero, ForceMode.VelocityChange);
		
		currentBin.armBomb();
	}
	
	/// <summary>
	/// The currentBin check makes a second call do nothing.
	/// </summary>
	void removeBin(){
		if(currentBin != null){
			currentBin.gameObject.SetActiveRecursively(false);
			currentBin = null;
			m_fTimeSinceLastSpawn	= 0.0f;
		}
	}
	
	
	public void Activate(){
		stateMachine.ChangeState(Active);
	}
	
	public void gameOver(){
		if(currentBin != null){
			currentBin.setGameOver();
		}
		stateMachine.ChangeState(InActive);
	}
	
	public bool isActive(){
		if(currentBin != null){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Counts as disarmed when no bin is out at all.
	/// </summary>
	public bool isDisarmed(){
		if(currentBin == null || currentBin.isDisarmed()){
			return true;
		}
		return false;
	}
	
	
	public void explodeBin(){
		if(currentBin != null && detonator != null){
			detonator.transform.position	= currentBin.gameObject.transform.position;
			detonator.transform.rotation	= currentBin.gameObject.transform.rotation;
			// Moves the explosion one unit further along z after copying the bin's pose.
			detonator.transform.localPosition	+= new Vector3(0, 0, 1.0f);
			detonator.Explode();
		}
	}
	
	public float getTimeSinceLastSpawn(){
		return m_fTimeSinceLastSpawn;
	}
	
	
	
	
	public class state_InActive : State<BinSpawnerScript>
	{
	    public override void Enter(BinSpawnerScript entity){
			entity.m_fTimeSinceLastSpawn	= 0;
			
			
		}
	
	    public override void Execute(BinSpawnerScript entity, float fTime){
			// Uses Time.deltaTime directly, so the fTime argument does not affect this count.
			entity.m_fTimeSinceLastSpawn += Time.deltaTime;
			
			
		}
	
	    public override void Exit(BinSpawnerScript entity){
			
			
		}
	    public override bool OnMessage(BinSpawnerScript entity, Message msg){
			if(msg.m_Hash == Messages.Activate){
				entity.stateMachine.ChangeState(Active);
				
				// Returns false even though the state changes.
				return false;
			}
			
			return false;
		}
	}
	
	
	
	public class state_Active : State<BinSpawnerScript>
	{
	    public override void Enter(BinSpawnerScript entity){
			entity.createBin();
		}
	
	    public override void Execute(BinSpawnerScript entity, float fTime){
		}
	
	    public override void Exit(BinSpawnerScript entity){
		}
	    public override bool OnMessage(BinSpawnerScript entity, Message msg){
			if(msg.m_Hash == Messages.BinDiffused){
				entity.stateMachine.ChangeState(Disarmed);
				return true;
			}
			else if(msg.m_Hash == Messages.BinExploded){
				entity.explodeBin();
				entity.stateMachine.ChangeState(InActive);
				// The bin stays as currentBin here, since only leaving Disarmed calls removeBin.
				entity.binGameScript.SendMessage(Messages.GameOver);
				return true;
			}
			
			return false;
		}
	}
	
	
	public class state_Disarmed : State<BinSpawnerScript>
	{
	    public override void Enter(BinSpawnerScript entity){
			// Reports the bin's timer in milliseconds; a timer of 2.345 gives 2345.
			entity.binGameScript.addSuccess((int)(entity.currentBin.getTimer() * 1000.0f));
			entity.m_fTimer			= entity.deadTimeout;
			
		}
	
	    public override void Execute(BinSpawnerScript entity, float fTime){
			entity.m_fTimer	-= Time.deltaTime;
			// Leaves after deadTimeout seconds, 1.5 by default, or sooner once the bin reports it
			// is flat.
			if(entity.m_fTimer < 0 || entity.currentBin.getIsFlat()){
				entity.stateMachine.ChangeState(InActive);
			}
			
		}
	
	    public override void Exit(BinSpawnerScript entity){
			// The bin is hidden and released only on this exit, and the spawn clock restarts from
			// zero.
			entity.removeBin();
		}
	    public override bool OnMessage(BinSpawnerScript entity, Message msg){
			return false;
		}
	}
}
