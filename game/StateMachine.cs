using UnityEngine;

/// <summary>
/// Runs one state at a time for its owner. Messages that reach this component through
/// ProcessMessage are handed to the current state.
/// </summary>
public class StateMachine<entity_type> : Entity
{
	private entity_type m_Owner;
	private State<entity_type> m_CurrentState = null;

	public void setOwner(entity_type owner)
	{
		m_Owner = owner;
	}

	/// <summary>
	/// The new state is current before its Enter runs, so Enter may change state again.
	/// </summary>
	public void ChangeState(State<entity_type> newState)
	{
		if (m_CurrentState != null)
		{
			m_CurrentState.Exit(m_Owner);
		}
		m_CurrentState = newState;
		if (m_CurrentState != null)
		{
			m_CurrentState.Enter(m_Owner);
		}
	}

	public void Update(float fTime)
	{
		if (m_CurrentState != null)
		{
			m_CurrentState.Execute(m_Owner, fTime);
		}
	}

	public override bool HandleMessage(Message msg)
	{
		return m_CurrentState != null && m_CurrentState.OnMessage(m_Owner, msg);
	}
}
