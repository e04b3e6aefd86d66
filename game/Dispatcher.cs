/*
 * Packs sender, receiver, hash and optional data into a Message and calls ProcessMessage on every
 * script of the receiver's GameObject.
 */
using UnityEngine;

public class Dispatcher
{
	static public void SendMessage(MonoBehaviour from, MonoBehaviour to, Hash msg)
	{
		SendMessage(from, to, msg, null);	
	}
	
	static public void SendMessage(MonoBehaviour from, MonoBehaviour to, Hash msg, Object data)
	{
		Message m = new Message();
		m.m_Data = data;
		m.m_Sender = from;
		m.m_Receiver = to;
		m.m_Hash = msg;
		
		to.gameObject.SendMessage("ProcessMessage", m);
	}
}
