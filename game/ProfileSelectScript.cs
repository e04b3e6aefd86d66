/*
 * Profile picker. On wake it loads the profiles and clears the panel history, then shows each
 * profile's name. Picking an unused slot opens the on-screen keyboard, and Update copies the typed
 * text into the current profile each frame until the keyboard reports done. The profile is then
 * marked taken and saved, and the main menu opens. Picking a used slot goes straight to the main
 * menu.
 */
using UnityEngine;

public class ProfileSelectScript : MonoBehaviour
{

    iPhoneKeyboard keyboard;
    public TextMesh[] profileNames;
    FrontEndPanel panel;

    void Awake()
    {
        UserProfile.initialise();
        panel = gameObject.GetComponent<FrontEndPanel>();
        if (panel != null && panel.panelManager != null)
        {
            panel.panelManager.resetHistory();
        }
    }

	// Use this for initialization
	void Start () {
        foreach(UserProfile profile in UserProfile.profiles)
        {
            showProfileName(profile);
        }
	}

    // Update is called once per frame
    void Update()
    {
        if (keyboard != null)
        {
            // The name follows the keyboard text live, so partial input shows in the slot while
            // typing.
            UserProfile.current.name = keyboard.text;
            showProfileName(UserProfile.current);
            if (keyboard.done)
            {
                UserProfile.current.bAvailable = false;
                UserProfile.current.Save();
                if (panel != null)
                {
                    panel.gotoPanel("MainMenu");
                }
                // Dropping the keyboard stops Update from copying text once the name is saved.
                keyboard = null;
            }
        }
    }

    void showProfileName(UserProfile profile)
    {
        // Each profile's id is its slot in profileNames; ids past the end of the array are not
        // shown.
        if (profileNames != null && profile.id < profileNames.Length)
        {
            if (profileNames[profile.id] != null)
            {
                profileNames[profile.id].text = profile.name;
            }
        }
    }

    void OnProfile0(FrontEndItem item)
    {
        selectProfile(UserProfile.profiles[0], item);
    }

    void OnProfile1(FrontEndItem item)
    {
        selectProfile(UserProfile.profiles[1], item);
    }

    void OnProfile2(FrontEndItem item)
    {
        selectProfile(UserProfile.profiles[2], item);
    }

    void OnProfile3(FrontEndItem item)
    {
        selectProfile(UserProfile.profiles[3], item);
    }

    void OnProfile4(FrontEndItem item)
    {
        selectProfile(UserProfile.profiles[4], item);
    }

    void selectProfile(UserProfile profile, FrontEndItem item)
    {
        UserProfile.current = profile;
        if (UserProfile.current.bAvailable)
        {
            string title = "Profile " + profile.id.ToString();
            keyboard = iPhoneKeyboard.Open(title, iPhoneKeyboardType.Default, false, false);
        }
        else
        {
            item.gotoPanel("MainMenu");
        }
    }

}
