// Stand-in for the AdMob plug-in for Android: there is no ad network here, so an interstitial is only readied and logged.
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
	public static T instance { get; } = new T();
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public bool interstitialLoaded;

	public void LoadInterstitialAd() => interstitialLoaded = true;

	public void ShowInterstitialAd()
	{
		if (interstitialLoaded)
		{
			Debug.Log("Interstitial ad shown");
			interstitialLoaded = false;
		}
	}
}
