/*
 * Pause menu handlers. Resume clears the pause flag and hides the menu; quit also restores normal
 * time scale before loading the front end.
 */
using UnityEngine;



public class PauseMenuScript : MonoBehaviour 
{		
	void Start () 
	{
	}
	
	void Update ()
	{
	}
	
	void OnResume(FrontEndItem item)
	{
		Globals.GamePaused = false;
		gameObject.SetActiveRecursively(false);
	}
	
	void OnQuit(FrontEndItem item)
	{
		Globals.GamePaused = false;
		gameObject.SetActiveRecursively(false);
		Time.timeScale = 1.0f;
		Application.LoadLevel("FrontEnd Scene");
	}
}
