// Stand-ins for the ad services (AdsManager) and the StartApp SDK: no ad network is reached; each
// ad asked for shows as a screen line naming it.
using UnityEngine.SceneManagement;

public class AdsManager
{
	public static AdsManager Instance { get; } = new AdsManager();

	static void Show(string ad) => SceneManager.screen.WriteLine("ad: " + ad);

	public void ShowStartAppSplash() => Show("StartApp splash");
	public void HideAllAdsExclBanner() => Show("all hidden but the banner");
	public void ShowAdmobNative() => Show("AdMob native");
	public void ShowAdmobInterstitial() => Show("AdMob interstitial");
	public void ShowUnityAds() => Show("Unity ads");
}

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static bool adLoaded;

		public static void loadAd() => adLoaded = true;

		// Shows the loaded exit ad and uses it up; declines when none is loaded.
		public static bool onBackPressed(string gameObjectName)
		{
			if (!adLoaded)
				return false;
			adLoaded = false;
			SceneManager.screen.WriteLine("ad: StartApp exit ad");
			return true;
		}
	}
}
