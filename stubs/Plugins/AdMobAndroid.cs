// Stand-in for the AdMob Android ad plug-in (an ad service, not rebuilt here): no ad is fetched;
// each call logs what it would do, on the screen density set here (1 unless a test sets it).
using UnityEngine;

public enum AdMobAndroidAd
{
	BANNER,
	IAB_MRECT,
	phone320x50,
	tablet300x250
}

public class AdMobAndroid
{
	public static float screenDensity = 1.0f;

	public static void init(string publisherId)
	{
		Debug.Log("Ads: init " + publisherId);
	}

	public static float getScreenDensity()
	{
		return screenDensity;
	}

	public static void createBanner(AdMobAndroidAd type, float x, float y)
	{
		Debug.Log("Ads: banner " + type + " at (" + x + ", " + y + ")");
	}

	public static void destroyBanner()
	{
		Debug.Log("Ads: banner destroyed");
	}

	public static void refreshAd()
	{
		Debug.Log("Ads: banner refreshed");
	}
}
