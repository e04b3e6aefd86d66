using UnityEngine;

/// <summary>
/// Sends the profile and high score buttons to their panels.
/// </summary>
public class OptionsMenuScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnSelectProfile(FrontEndItem item)
    {
        item.gotoPanel("ProfileSelect");
    }

    void OnHiScores(FrontEndItem item)
    {
        item.gotoPanel("HiScores");
    }

}
