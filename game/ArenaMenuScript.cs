/*
 * Menu callbacks for choosing the arena. Each handler stores the picked court in the shared
 * Settings and moves the menu on to the pre-game panel.
 */
using UnityEngine;

public class ArenaMenuScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnPark(FrontEndItem item)
    {
        Settings.Court = Settings.Courts.Park;
        item.gotoPanel("PreGameMenu");
    }

    void OnGym(FrontEndItem item)
    {
        Settings.Court = Settings.Courts.Gym;
        item.gotoPanel("PreGameMenu");
    }

    void OnYard(FrontEndItem item)
    {
        Settings.Court = Settings.Courts.Yard;
        item.gotoPanel("PreGameMenu");
    }

}
