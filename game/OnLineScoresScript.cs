using UnityEngine;

/// <summary>
/// Requests the arcade online scores once, at start.
/// </summary>
public class OnLineScoresScript : MonoBehaviour {

	void Start ()
    {
        HiScoreData.getScores("Dunkadelic", "Arcade");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
