/*
 * Initialises the AdMob plugin with the inspector-set publisher id on Start, then creates one
 * banner at the top of the screen, horizontally centred, picking the tablet or phone banner size
 * from the screen's shorter side.
 */
using UnityEngine;

public class AdMobAndroidAdapter : MonoBehaviour {

    public string adMobPubliserId;
	
	void Start () {
		 
		AdMobAndroid.init( adMobPubliserId );
        float density = AdMobAndroid.getScreenDensity();

        
        if (isTablet())
        {
            // Offsets are in pixels: half the banner's 300 dp width times density centres it, e.g.
            // width 1080 and density 2 give x = 540 - 300 = 240.
            AdMobAndroid.createBanner(AdMobAndroidAd.tablet300x250, Screen.width / 2 - 150 * density, 0);
            
        }
        else
        {
            AdMobAndroid.createBanner(AdMobAndroidAd.phone320x50, Screen.width / 2 - 160 * density, 0);
            
        }
    }
    private bool isTablet()
    {
        // A shorter side of 600 density-independent pixels or more counts as a tablet, in either
        // orientation.
        if (Mathf.Min(Screen.width, Screen.height) >= 600 * AdMobAndroid.getScreenDensity())
        {
            return true;
        }

        return false;
    }
}
