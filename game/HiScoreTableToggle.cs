using UnityEngine;

/// <summary>
/// Passes the front-end toggle event on to the high score table.
/// </summary>
public class HiScoreTableToggle : MonoBehaviour {

    public HiScoreTable hiScoreTable;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnHiScoreTableToggle(FrontEndItem item)
    {
        if (hiScoreTable != null) 
        {
            hiScoreTable.Toggle();
        }
    }

}
