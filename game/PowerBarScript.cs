/*
 * Drives a vertical power meter made of three PlaneMesh pieces. setPower scales the power bar and
 * keeps its bottom at the frame's bottom, and setTarget moves a marker to a fractional height.
 */
using UnityEngine;

public class PowerBarScript : MonoBehaviour {

    public PlaneMesh frame;
    public PlaneMesh target;
    public PlaneMesh power;
    /// <summary>
    /// Scratch vector reused by both setters, so no new Vector3 is made per call.
    /// </summary>
    private Vector3 v = new Vector3();

	// Use this for initialization
	void Start () {
		
        // Starts the bar a quarter full.
        setPower(0.25f);

	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void setPower( float fValue )
    {
        if (power != null && frame != null)
        {
            float frameExtent = power.actualHeight * 0.5f;

            v.x = 1.0f;
            v.y = fValue;
            v.z = 1.0f;
            power.transform.localScale = v;

            // Example with actualHeight 2 and fValue 0.25: the bar's half-height is 0.25, so its
            // centre sits at frameY - 1 + 0.25 and its bottom stays at frameY - 1.
            float powerExtent = power.actualHeight * fValue * 0.5f;

            v = power.transform.localPosition;
            v.y = frame.transform.localPosition.y - frameExtent + powerExtent;
            power.transform.localPosition = v;
        }
    }

    public void setTarget( float fValue )
    { 
        if (target != null && frame != null && power != null)
        {
            float frameExtent = power.actualHeight * 0.5f;

            v = target.transform.localPosition;
            // Unlike setPower, the marker is placed at the full fraction of the height rather than
            // half of it. With actualHeight 2 and fValue 0.5, the marker lands at frameY - 1 + 1 =
            // frameY.
            v.y = frame.transform.localPosition.y - frameExtent + power.actualHeight * fValue;
            target.transform.localPosition = v;
        }
    }

}
