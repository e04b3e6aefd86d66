using UnityEngine;

/// <summary>
/// Tapping the title logo here loads the front-end scene by name; the scene name must match the
/// build settings.
/// </summary>
public class IntroScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCyraRelLogo(FrontEndItem item)
    {
        item.gotoPanel("TitleMenu");
    }

    void OnTitleLogo(FrontEndItem item)
    {
        Application.LoadLevel("FrontEnd Scene");
    }
}
