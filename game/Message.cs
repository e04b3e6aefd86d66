using UnityEngine;

public class Message
{
	// The Hash that defines this message - Usually the destination state
	public Hash m_Hash;
	
	// When does the dispatch get the message from the queu?
	public float m_fDispatchTime;
	
	// The sender - derived from MonoBehavior because it doesn't have to be
	// an entity, can be called from anywhere
	public MonoBehaviour m_Sender;
	
	// The receiver, can be cast to an entity if that's what it is, once again
	// not necessarily an entity.
	public MonoBehaviour m_Receiver;

	// Data associated with this message
	public Object m_Data;
}
