/*
 * Front-end controller. On load it picks the start panel and runs the license check only on the
 * first entry, then shows the licence status text and routes Escape to the quit panel. It also
 * supplies the back, quit and title-logo handlers that menu items call.
 */
using UnityEngine;

public class FrontEndScript : MonoBehaviour {

    public TextMesh licenceStatus;
    private FrontEndPanelManager panelManager;
    private FrontEndPanel quitPanel;
    /// <summary>
    /// Static, so the count survives scene reloads and tells later entries apart from the first
    /// one.
    /// </summary>
    private static int entered = 0;

	void Awake()
    {
        panelManager = GetComponent<FrontEndPanelManager>();
        quitPanel = panelManager.getPanel("QuitMenu");
        // skip the other panels, in case we got here by pressing back button in game.
        if (entered > 0)
        {
            if (panelManager != null)
            {
                panelManager.setStartPanel("TitleMenu");
            }
        }
        else
        {
            Globals.checkLicenseState();
        }
        entered++;
    }

	// Use this for initialization
	void Start () {
        if (licenceStatus != null)
        {
            licenceStatus.text = Globals.licenceStatus;
        }
	}

	// Update is called once per frame
	void Update () {
        if (quitPanel != null && !quitPanel.isCurrentPanel())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (panelManager != null)
                {
                    panelManager.gotoPanel("QuitMenu");
                }
            }
        }
	}

    void OnBack(FrontEndItem item)
    {
        item.goBack();
    }

    void OnQuitGame(FrontEndItem item)
    {
        Application.Quit();
    }

    void OnCyraRelLogo(FrontEndItem item)
    {
        item.gotoPanel("TitleMenu");
    }

    void OnTitleLogo(FrontEndItem item)
    {
        // With no current profile the player must pick one first; otherwise they go straight to
        // the main menu.
        if (UserProfile.current == null)
        {
            item.gotoPanel("ProfileSelect");
        }
        else
        {
            item.gotoPanel("MainMenu");
        }
    }
}
