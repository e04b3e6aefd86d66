using UnityEngine;

/// <summary>
/// Holds scene references for the court; no behaviour of its own.
/// </summary>
public class CourtScript : MonoBehaviour {
	
	
	public GameObject hoopAndNetRoot;
	public GameObject scoreLocation;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
}
