/*
 * Places a shadow object just above the ground under a followed transform every frame, keeping its
 * starting rotation so it never tilts.
 */
using UnityEngine;

public class BallShadow_Script : MonoBehaviour {

	public Transform toFollow;
	private Quaternion startRotation;
	
	// Use this for initialization
	void Start () {
		startRotation = transform.rotation;
	}
	
	void FixedUpdate () {
		
	}
	
	void Update () {
		if(toFollow != null)
		{
			Vector3 pos = toFollow.position;
			pos.y = 0.01f;
			transform.position = pos;
			transform.rotation = startRotation;
		}
	}
}
