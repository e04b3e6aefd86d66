using UnityEngine;

/// <summary>
/// Leaves the logo panel for the title menu after 4 seconds while it is active.
/// </summary>
public class CyraRelLogoScript : MonoBehaviour {

	private float m_fTimer = 0;
    FrontEndPanel panel;
	// Use this for initialization
	void Start () {
        panel = GetComponent<FrontEndPanel>();
    }
	
	// Update is called once per frame
	void Update () {
        if (panel != null && panel.isActivePanel()) {
            m_fTimer += Time.deltaTime;
            if (m_fTimer > 4.0f) {
                panel.gotoPanel("TitleMenu");
            }
        }
	}

    void OnEnterPanel()
    {
        // Resets the timer, so each visit waits the full 4 seconds.
        m_fTimer = 0;
    }
}
