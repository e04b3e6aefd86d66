/*
 * Keeps one ad banner on screen, at the top or the bottom. Start creates the banner at the
 * inspector default placement. Each frame, Update lets the active front-end panel override that
 * placement and rebuilds the banner whenever the wanted placement differs from currentAtTop. While
 * adverts are enabled, it also asks the ad plugin to refresh the ad every ten seconds.
 */
using UnityEngine;

public class AdvertsScript : MonoBehaviour 
{
	
	
	public string adMobPubliserId;
	public bool  adAtTop;
	public bool currentAtTop;
	bool advertCreated;
	FrontEndPanelManager manager;
	
	/// <summary>
	/// Seconds until the next ad refresh; Update puts it back to 10 after each refresh.
	/// </summary>
	float adTimer = 10.0f;
	
	
	// Use this for initialization
	void Start () 
	{
		manager = GetComponent<FrontEndPanelManager>();
		addAdvert();
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		bool bAtTop = adAtTop;
		
		if(manager != null)
		{
			if (manager.ActivePanel != null)
			{
				if(manager.ActivePanel.overideAdPlacement == true)
				{
					bAtTop = manager.ActivePanel.adAtTop;
				}
			}
		}
		
		if(bAtTop != currentAtTop)
		{
			addAdvert(bAtTop);
		}
		
		
		if(Globals.enableAdverts == true && adMobPubliserId != null)
		{
			adTimer -= Time.deltaTime;
		
			if(adTimer < 0.0f)
			{
				AdMobAndroid.refreshAd();
				adTimer = 10f;
			}
		}
		
	}
	
	void addAdvert()
	{	
		addAdvert(adAtTop);
	}
	
	void addAdvert(bool bAtTop)
	{
		if(Globals.enableAdverts == true &&  adMobPubliserId != null)
		{
			if(advertCreated == true)
			{
			   // Only one banner is kept, so the old one is destroyed before a new one is made at
			   // the new position.
			   AdMobAndroid.destroyBanner();
			}
			
		
			AdMobAndroid.init(adMobPubliserId);
			float density = AdMobAndroid.getScreenDensity();
			
			
			if(isTablet() == true)
			{
				
				if(bAtTop == true)
				{
					// The x value centres the banner, because 150 and 160 are half its width in
					// density units. For example, with density 2 and a width of 1280 the rectangle
					// starts at 640 - 300 = 340.
					AdMobAndroid.createBanner(AdMobAndroidAd.IAB_MRECT,Screen.width / 2 - 150.0f * density,0.0f);
				}
				else
				{
					AdMobAndroid.createBanner(AdMobAndroidAd.IAB_MRECT,Screen.width / 2 - 150.0f * density,(Screen.height - 250.0f * density));
				}
			}
			else
			{
				
				if(bAtTop == true)
				{
					AdMobAndroid.createBanner(AdMobAndroidAd.BANNER,Screen.width / 2 - 160.0f * density,0.0f);
				}
				else
				{
					AdMobAndroid.createBanner(AdMobAndroidAd.BANNER,Screen.width / 2 - 160.0f * density,(Screen.height - 50.0f * density));
				}
			}
			advertCreated = true;
		}
		// This is recorded even when no banner was made, so Update stops asking for the same
		// placement every frame.
		currentAtTop = bAtTop;

	}
	
	bool isTablet()
	{
		// A shorter side of 600 density-independent pixels or more counts as a tablet.
		if(Mathf.Min(Screen.width, Screen.height) >= 600 * AdMobAndroid.getScreenDensity())
		{
			return true;
		}
	
		return false;
	}
}
