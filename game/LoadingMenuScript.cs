using UnityEngine;

/// <summary>
/// Loads the venue once the intro animation reports that it has finished.
/// </summary>
public class LoadingMenuScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnIntroComplete()
    {
        Settings.LoadVenue();
    }

}
