/*
 * Makes this object follow another object's world position and, if enabled, its rotation. Both are
 * copied every frame in Update, and nothing happens while targetObject is null.
 */
using UnityEngine;

public class TrackObject : MonoBehaviour {

    public GameObject targetObject;
    public bool trackTranslation = true;
    public bool trackRotation = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (targetObject != null)
        {
            if (trackTranslation == true)
            {
                this.transform.position = targetObject.transform.position;
            }
            if (trackRotation == true)
            { 
                this.transform.rotation = targetObject.transform.rotation;
            }
        }
	}
}
