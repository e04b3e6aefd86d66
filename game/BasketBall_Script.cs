/*
 * Runs one throwable basketball through a four-state machine created in Awake. Idle waits for a
 * mouse press, Throw tracks the drag and the power bar, Active launches the ball and checks each
 * frame for a score, and Finished tells the main game script the shot is over. Launch speed comes
 * from the vertical drag length mapped through getVelocity, and launch direction from where the
 * mouse points in the world. checkForScore compares the previous and current positions against the
 * score location's height. When magic is on, FixedUpdate bends the flight toward the score
 * location.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasketBall_Script : Entity 
{
	// Stuff
	private BallStateMachine stateMachine;
	
	// Fsm States
	public static State<BasketBall_Script> Idle = new state_Idle();
	/// <summary>
	/// These state objects are static and shared by every ball, so per-ball data such as stroke
	/// points and throw duration lives on the entity passed to them.
	/// </summary>
	public static State<BasketBall_Script> Throw = new state_Throw();
	public static State<BasketBall_Script> Active = new state_Active();
	public static State<BasketBall_Script> Finished = new state_Finished();

	// References
	[HideInInspector] public BaseGameScript MainGameScript;
	[HideInInspector] public Camera mainCamera;
	[HideInInspector] public PowerBarScript powerBar;
	
	// Publics
	public float MinVelocity = 6f;
	/// <summary>
	/// getVelocity maps power 0 to MinVelocity, OptimalPower to OptimalVelocity and power 1 to
	/// MaxVelocity.
	/// </summary>
	public float MaxVelocity = 10f;
	public float OptimalVelocity = 8.75f;
	/// <summary>
	/// Vertical part added to the unit horizontal aim before renormalising; 1.6 gives a launch
	/// angle of about 58 degrees.
	/// </summary>
	public float Elevation = 1.6f;
	/// <summary>
	/// Vertical drag length, in screen pixels, that gives full power.
	/// </summary>
	public float MaxStrokeLength = 500f;
	public float OptimalPower = 0.75f;
	/// <summary>
	/// Exponent in getVelocity; at 0.5 the curve is flat near OptimalPower, so power 0.5 still
	/// gives 6 + 2.75 * sqrt(0.5 / 0.75), about 8.25.
	/// </summary>
	public float PowerDifficulty = 0.5f;
	/// <summary>
	/// Chosen by index in setType.
	/// </summary>
	public List<Material> Materials = new List<Material>();
	public AudioClip bounceSound;
	public AudioClip netSound;
	public AudioClip throwSound;
	
	/// <summary>
	/// Set when a throw launches; magic steering in FixedUpdate needs it.
	/// </summary>
	private bool m_bThrown;
	private bool m_bScored;
	/// <summary>
	/// The award flags are only stored and read back through the get and set pairs below; reset
	/// clears them.
	/// </summary>
	private bool m_bAwardTime;
	private bool m_bAwardFire;
	private bool m_bAwardMagic;
	private bool m_bAwardSimplify;
	/// <summary>
	/// Turns on the steering in FixedUpdate; this is separate from the magic award flag.
	/// </summary>
	private bool m_bMagicOn;
	
	/// <summary>
	/// Seconds since launch; Active needs more than one second before a still ball counts as
	/// stopped.
	/// </summary>
	private float m_fShotTime;
	
	public GameObject scoreLocation;
	
	/// <summary>
	/// How long the button has been held in Throw; past one second the throw is cancelled.
	/// </summary>
	private float m_fThrowDuration;
	
	/// <summary>
	/// Mouse screen positions at the press and during the drag; their difference gives the stroke.
	/// </summary>
	private Vector3 vStart = new Vector3();
	private Vector3 vEnd = new Vector3();
	
	/// <summary>
	/// Rest pose taken in Awake and restored by reset.
	/// </summary>
	private Vector3 m_localPosition = new Vector3();
	/// <summary>
	/// Position from the previous checkForScore call, used to find where the ball crossed the score
	/// height.
	/// </summary>
	private Vector3 m_vLastPosition = new Vector3();
	
	/// <summary>
	/// True until this throw's result is decided; clearScore sets it again.
	/// </summary>
	[HideInInspector] public bool m_bCheckForScore = true;
	public bool CheckForScore
	{
		get { return m_bCheckForScore; }
		set { m_bCheckForScore = value; }
	}
	
	// Use this for initialization
	void Awake()
	{
		// Create StateMachine
		stateMachine = (BallStateMachine)gameObject.AddComponent(typeof(BallStateMachine));
		// States act on the entity they are handed, so the owner must be set before any state
		// change.
		stateMachine.setOwner(this);
		m_localPosition = transform.localPosition;
	}
	
	void Start()
	{
	}
	
	void FixedUpdate()
	{
		// Magic Ball
		if(m_bCheckForScore && m_bThrown && m_bMagicOn)
		{
			// Only the horizontal heading is steered; both vectors are flattened and normalised
			// before they are compared.
			Vector3 lookat=scoreLocation.transform.position-transform.position;
			Vector3 motion=rigidbody.velocity;
			
			lookat.y = 0;
			lookat.Normalize();
			
			motion.y = 0;
			motion.Normalize();			

			// Angle from the current heading to the score location, between 0 and pi.
			float angle = Mathf.Acos(Vector3.Dot(lookat, motion));
			
			if(angle > 0){
				// motion × lookat is vertical, and crossing it with lookat gives a horizontal
				// vector at right angles to the target line, pointing against the heading's
				// sideways drift.
				Vector3 cross = Vector3.Cross(motion, lookat);
				cross.Normalize();
				lookat = Vector3.Cross(cross, lookat);
				lookat.Normalize();
				// The pull grows with the error: 90 degrees off gives 20, and 180 degrees gives
				// 40, in acceleration units.
				lookat *= angle / Mathf.PI * 40f;
				rigidbody.AddForce(lookat,ForceMode.Acceleration);
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if(stateMachine != null)
		{
			// Passes this frame's deltaTime to the state machine, which drives the current state.
			stateMachine.Update(Time.deltaTime);
		}
	}
	
	public void reset()
	{
		transform.localPosition = m_localPosition;
		
		rigidbody.position = transform.position;
		rigidbody.AddForce(new Vector3(0f,0f,0f), ForceMode.VelocityChange);
		if(rigidbody != null)
		{
			// Restores a fixed resting orientation.
			rigidbody.rotation = Quaternion.Euler(270, 270, 0);
		}
		
		m_bAwardFire = false;
		m_bAwardMagic = false;
		m_bAwardSimplify = false;
		m_bAwardTime = false;
		m_bMagicOn = false;
		
		// Entering Idle makes the body kinematic again and re-arms score detection.
		stateMachine.ChangeState(Idle);
		
	}

	public void ResetPosition()
	{
	
	} // END - ResetPosition
	
	
	public void setType(int index)
	{
		MeshRenderer mesh = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		// Indexes past the end of Materials are ignored and the current material is kept.
		if(mesh!=null && index < Materials.Count)
		{
			mesh.material = Materials[index];
		}
	}
	
	public void setSimplifyBall()
	{
		m_bAwardSimplify = true;
	}
	public bool getSimplifyBall()
	{
		return m_bAwardSimplify;
	}
	
	public void setMagicBall()
	{
		m_bAwardMagic = true;
	}
	public bool getMagicBall()
	{
		return m_bAwardMagic;
	}
	
	public void setTimeBall()
	{
		m_bAwardTime = true;
	}
	public bool getTimeBall()
	{
		return m_bAwardTime;
	}
	
	public void setFireBall()
	{
		m_bAwardFire = true;
	}
	public bool getFireBall()
	{
		return m_bAwardFire;
	}

	public void setMagicOn()
	{
		m_bMagicOn = true;
	}
	
	public void clearScore()
	{
		// Re-arms detection for a new throw.
		m_bCheckForScore = true;
		m_bScored = false;
	}
	
	public void checkForScore()
	{
		// Radius in the hoop's units; the parent's x scale enlarges it, so a scale of 2 gives
		// 0.48.
		float scoreRadius = 0.24f;
		
		// With no score location, detection is switched off and nothing is reported.
		if(scoreLocation == null)
		{
			m_bCheckForScore = false;
			m_bScored = false;
			return;
		}
		
		if(scoreLocation.transform.parent != null)
		{
			scoreRadius *= scoreLocation.transform.parent.localScale.x;
		}
		
		if(m_bCheckForScore == true)
		{
			float heightLevel = scoreLocation.transform.position.y;
			
			// Only considered while the ball was at or above hoop height last frame, or is
			// falling.
			if(m_vLastPosition.y >= heightLevel || rigidbody.velocity.y < 0)
			{
				if(transform.position.y < heightLevel)
				{
					// Fraction along last→current where the path meets the hoop plane; last y 3.1,
					// now 2.9 and height 3.0 give 0.5, the midpoint.
					float ratio = (heightLevel - m_vLastPosition.y) / (transform.position.y - m_vLastPosition.y);
					
					float dx = (transform.position.x - m_vLastPosition.x) * ratio + m_vLastPosition.x;
					float dz = (transform.position.z - m_vLastPosition.z) * ratio + m_vLastPosition.z;
					
					dx -= scoreLocation.transform.position.x;
					dz -= scoreLocation.transform.position.z;
					
					// Horizontal distance from the hoop centre at the crossing point.
					float distance = Mathf.Sqrt(dx*dx+dz*dz);
					
					if(distance < scoreRadius)
					{
						m_bScored = true;
						
						if(netSound != null)
						{
							AudioSource.PlayClipAtPoint(netSound, transform.position);
						}
					}
					
					// The first crossing decides the throw, scored or not, so later frames skip
					// the test.
					m_bCheckForScore = false;
					
					if(MainGameScript != null)
					{
						// The result is reported once per throw.
						MainGameScript.updateScore(m_bScored, this);
					}
				}	
			}
		}
		
		// Kept for the next call's crossing test, except after the early return above.
		m_vLastPosition = transform.position;
	}
	
	
    	void OnCollisionEnter(Collision collision)
	{	
		// Collision sound
		float collisionSpeed = collision.relativeVelocity.magnitude;
		// Impact speed of 4 gives volume 0.5, kept within 0.1 to 1.
		float collisionVolume = Mathf.Clamp(collisionSpeed / 8f, 0.1f, 1f);
		
		// A struck object with its own AudioSource plays its own clip; otherwise the ball's bounce
		// sound plays.
		if(collision.collider.gameObject.audio != null)
		{
			AudioSource.PlayClipAtPoint(collision.collider.gameObject.audio.clip, transform.position, collisionVolume);
		}
		else if( bounceSound != null )
                        AudioSource.PlayClipAtPoint(bounceSound, transform.position, collisionVolume);
	}
	
	private float getPower()
	{
		Vector3 stroke = vEnd - vStart;
		float maxStroke = MaxStrokeLength;
		// Only vertical drag counts, in either direction: 250 pixels over 500 gives 0.5, and
		// longer drags are capped at 1.
		float power = Mathf.Abs(stroke.y) / maxStroke;
		
		if(power < 0)
			power = 0f;
		if(power > 1)
			power = 1f;
		
		return power;
	}
	
	private float getVelocity(out float fVolume)
	{
		float power = getPower();
		float difficulty = PowerDifficulty;
		
		if(power < 0)
			power = 0f;
		if(power > 1)
			power = 1f;
		
		// Throw sound volume tops out at 0.75 at full power.
		fVolume = power * 0.75f;
		
		if(power <= OptimalPower){
			power = Mathf.Pow(power / OptimalPower, difficulty);
			power = (OptimalVelocity - MinVelocity) * power + MinVelocity;
		}else{
			// Overshooting mirrors the curve toward MaxVelocity: power 0.875 gives 0.5, then sqrt
			// to 0.707, so 10 - 1.25 * 0.707 ≈ 9.12.
			power = 1 - (power - OptimalPower) / (1 - OptimalPower);
			power = Mathf.Pow(power, difficulty);
			power = (OptimalVelocity - MaxVelocity) * power + MaxVelocity;
		}
		

		return power;
	}
	
	private void NormalThrow()
	{
		float velocity;
		float angle = 0;
		Vector3 v = vEnd - vStart;
		
		Vector3 pos, dir, impulseDir;
		impulseDir = new Vector3();
		
		float throwVolume = 1f;
		velocity = getVelocity(out throwVolume);
		
		angle = Mathf.Atan2(v.x, v.y);
		
		Camera camera = mainCamera;
		
		pos = transform.position;
		dir = Input.mousePosition;
		
		dir.z = 6.5f; // =distance from ball to camera
		// The z value is the distance from the camera, so this is the world point 6.5 units in
		// front of it under the cursor.
		dir = camera.ScreenToWorldPoint(dir);
		angle = Mathf.Atan2(dir.z - pos.z,dir.x - pos.x);
		
		// Aim horizontally from the ball toward that point, then tilt upward by Elevation.
		impulseDir = dir-pos;
		impulseDir.y = 0;
		impulseDir.Normalize();
		impulseDir.y = Elevation;
		impulseDir.Normalize();
		
		// Physics takes over from here; zeroing the velocity first makes the launch speed exact.
		rigidbody.isKinematic = false;
		rigidbody.velocity = new Vector3(0f,0f,0f);
		// VelocityChange sets the speed at once, whatever the mass.
		rigidbody.AddForce(impulseDir * velocity, ForceMode.VelocityChange);
		
		m_fShotTime = 0f;
		
		if(rigidbody != null)
		{
			rigidbody.angularVelocity = Vector3.forward * 4f;
		}
		
		if(throwSound != null)
		{
			AudioSource.PlayClipAtPoint(throwSound, transform.position, throwVolume);
		}
	
		m_bThrown = true;
	}
	
	private void BinGameThrow()
	{
		float velocity;
		float angle = 0;
		Vector3 v = vEnd - vStart;
		
		Vector3 pos, dir, impulseDir;
		impulseDir = new Vector3();
		
		float throwVolume = 1f;
		velocity = getVelocity(out throwVolume);
		
		angle = Mathf.Atan2(v.x, v.y);
		
		Camera camera = mainCamera;
		
		// Ground plane through the origin.
		Plane bin_line = new Plane(Vector3.up,new Vector3(0.0f,0f,0f));
		float bin_distance = 0.0f;
		
		pos = transform.position;
		dir = Input.mousePosition;
		
		// Ray from the camera through the cursor.
		dir.z = 1.0f;
		dir = camera.ScreenToWorldPoint(dir);
		dir -= mainCamera.transform.position;
		dir.Normalize();
		
		Ray ray = new Ray(mainCamera.transform.position,dir);
		// If the ray misses the ground, for instance when aimed above the horizon, the vertical
		// plane at x = 0 is used instead.
		if(!bin_line.Raycast(ray,out bin_distance))
		{
			bin_line.SetNormalAndPosition(Vector3.left,new Vector3(0.0f,0f,0f));
			bin_line.Raycast(ray,out bin_distance);
		}
		
		// The aim point is where the ray meets the chosen plane.
		dir=ray.GetPoint(bin_distance);
		
		angle = Mathf.Atan2(dir.z - pos.z,dir.x - pos.x);
		
		impulseDir = dir-pos;
		impulseDir.y = 0;
		impulseDir.Normalize();
		impulseDir.y = Elevation;
		impulseDir.Normalize();
		
		rigidbody.isKinematic = false;
		rigidbody.velocity = new Vector3(0f,0f,0f);
		rigidbody.AddForce(impulseDir * velocity, ForceMode.VelocityChange);
		
		m_fShotTime = 0f;
		
		if(rigidbody != null)
		{
			rigidbody.angularVelocity = Vector3.forward * 4f;
		}
		
		if(throwSound != null)
		{
			AudioSource.PlayClipAtPoint(throwSound, transform.position, throwVolume);
		}
	
		m_bThrown = true;
	}

	
	
	// States
	public class state_Idle : State<BasketBall_Script>
	{
		public override void Enter(BasketBall_Script entity)
		{
			entity.ResetPosition();
			entity.clearScore();
			// Kinematic, so the ball stays put until launched.
			entity.rigidbody.isKinematic = true;
			
			if(entity.powerBar != null)
			{
				entity.powerBar.setPower(0);
				// The target marker shows the power that gives OptimalVelocity.
				entity.powerBar.setTarget(entity.OptimalPower);
			}
		}
		public override void Execute(BasketBall_Script entity, float fTime)
		{	
			if(Input.GetMouseButtonDown(0))
			{
				entity.vStart = Input.mousePosition;
				entity.stateMachine.ChangeState(Throw);
			}
		}
		public override void Exit(BasketBall_Script entity)
		{
		}
		public override bool OnMessage(BasketBall_Script entity, Message msg)
		{
			// HitBall launches right away, using whatever stroke points are already stored.
			if(msg.m_Hash == Messages.HitBall)
			{
				entity.stateMachine.ChangeState(Active);
				return true;
			}

			return base.OnMessage(entity, msg);
		}
	}
	public class state_Throw : State<BasketBall_Script>
	{
		public override void Enter(BasketBall_Script entity)
		{
			entity.m_fThrowDuration = 0f;
		}
		public override void Execute(BasketBall_Script entity, float fTime)
		{
			// While the button is held, the end point tracks the mouse and the bar shows live
			// power.
			if(Input.GetMouseButton(0))
			{
				entity.vEnd = Input.mousePosition;
				          
				if(entity.powerBar != null)
				{
					float power = entity.getPower();
					entity.powerBar.setPower(power);
				}
			}
			
			
			if(Input.GetMouseButtonUp(0))
			{
				entity.stateMachine.ChangeState(Active);
			}
			else
			{
				entity.m_fThrowDuration += Time.deltaTime;
			
				// Holding longer than one second without release returns to Idle with no throw.
				if(entity.m_fThrowDuration > 1.0f)
				{
					entity.stateMachine.ChangeState(Idle);
				}
			}
		}
		public override void Exit(BasketBall_Script entity)
		{
		}
	}
	
	public class state_Active : State<BasketBall_Script>
	{
		public override void Enter(BasketBall_Script entity)
		{
			// The game type decides how the aim point is found.
			if(Settings.GameType == Settings.GameTypes.BinChallenge)
			{
				entity.BinGameThrow();
			}
			else
			{
				entity.NormalThrow();
			}
			
			entity.MainGameScript.SendMessage(Messages.BallThrown);
		}
		public override void Execute(BasketBall_Script entity, float fTime)
		{
			entity.checkForScore();
			
			// The shot ends once the ball is nearly still after more than a second of flight, or
			// has fallen below -0.12.
			if( (entity.rigidbody.velocity.magnitude <= 0.01 && entity.m_fShotTime>1.0f) ||
					entity.transform.position.y < -0.12f)
			{
				entity.stateMachine.ChangeState(Finished);
			}
			else
			{
				entity.m_fShotTime += Time.deltaTime;
			}
		}
		public override void Exit(BasketBall_Script entity)
		{
		}
		public override bool OnMessage(BasketBall_Script entity, Message msg)
		{
			// Reset can abort a shot mid-flight; other messages are not passed to the base state.
			if(msg.m_Hash == Messages.Reset)
			{	
				entity.stateMachine.ChangeState(Idle);
				return true;
			}
			
			return false;
		}
	}
	
	public class state_Finished : State<BasketBall_Script>
	{
		public override void Enter(BasketBall_Script entity)
		{
			if(entity.MainGameScript != null)
			{
				entity.MainGameScript.SendMessage(Messages.Finished);
			}
		}
		public override void Execute(BasketBall_Script entity, float fTime)
		{
			
		}
		public override void Exit(BasketBall_Script entity)
		{
		}
		public override bool OnMessage(BasketBall_Script entity, Message msg)
		{
			if(msg.m_Hash == Messages.Reset)
			{	
				entity.stateMachine.ChangeState(Idle);
				return true;
			}

			return base.OnMessage(entity, msg);
		}
	}
}
