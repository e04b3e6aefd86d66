/*
 * Base behaviour that sets Time.timeScale to 1 or 0 each frame from Globals.GamePaused and runs
 * UpdateLogic or UpdatePause to match; messages sent through Dispatcher arrive at ProcessMessage
 * and go to the HandleMessage override.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
	void Update() 
	{
		if (Globals.GamePaused == false)
		{
			Time.timeScale = 1;
			UpdateLogic();
		}
		else
		{
			Time.timeScale = 0;
			UpdatePause();
		}
	}
	
	public virtual void UpdateLogic()
	{
	}
	
	public virtual void UpdatePause()
	{		
	}
	
	public virtual bool HandleMessage(Message msg)
	{
		return false;
	}
	
	public void ProcessMessage (Message msg)
	{ 
		if(!HandleMessage(msg))
		{
		}
	}

	public void SendMessage(Hash msg)
	{
		Dispatcher.SendMessage (this, this, msg);
	}
	
	public void SendMessage(Hash msg, Object data)
	{
		Dispatcher.SendMessage (this, this, msg, data);
	}	
	
	public void SendMessage(MonoBehaviour receiver, Hash msg)
	{
		Dispatcher.SendMessage (this, receiver, msg);
	}
}
