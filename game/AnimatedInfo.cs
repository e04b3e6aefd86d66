using UnityEngine;

/// <summary>
/// A floating notification. Spawn shows the text at startPos in TargetColor and moves it to endPos
/// over Duration, then deactivates the object so its pool slot is free again. Positions are
/// fractions of the screen.
/// </summary>
[RequireComponent(typeof(GUIText))]
public class AnimatedInfo : MonoBehaviour
{
	public AnimatedInfoStateMachine stateMachine;

	public static State<AnimatedInfo> Spawn = new state_Spawn();

	public Vector3 startPos = new Vector3(0.5f, 0.65f, 0.0f);
	public Vector3 endPos = new Vector3(0.5f, 0.85f, 0.0f);
	public Color TargetColor = Color.white;
	public float Duration = 1.0f;

	private float m_fTimer;

	void Awake()
	{
		// Made here, so it exists before the pool first activates the object.
		stateMachine = (AnimatedInfoStateMachine)gameObject.AddComponent(typeof(AnimatedInfoStateMachine));
		stateMachine.setOwner(this);
	}

	void Update()
	{
		stateMachine.Update(Time.deltaTime);
	}

	public GUIText getText()
	{
		return guiText;
	}

	public class state_Spawn : State<AnimatedInfo>
	{
		public override void Enter(AnimatedInfo entity)
		{
			entity.m_fTimer = 0.0f;
			entity.transform.position = entity.startPos;
			entity.getText().material.color = entity.TargetColor;
		}

		public override void Execute(AnimatedInfo entity, float fTime)
		{
			entity.m_fTimer += fTime;
			entity.transform.position = Vector3.Lerp(entity.startPos, entity.endPos, entity.m_fTimer / entity.Duration);
			if (entity.m_fTimer >= entity.Duration)
			{
				entity.gameObject.active = false;
			}
		}

		public override void Exit(AnimatedInfo entity)
		{
		}
	}
}
