// Stand-in for the AdMob plug-in's AdmobAd, an ad service: it shows no advert and prints what is
// asked for.
using UnityEngine;

public class AdmobAd
{
	static AdmobAd instance;

	public static AdmobAd Instance()
	{
		if (instance == null) instance = new AdmobAd();
		return instance;
	}

	public void LoadInterstitialAd()
	{
		Debug.Log("AdmobAd: an interstitial advert is asked for");
	}
}
