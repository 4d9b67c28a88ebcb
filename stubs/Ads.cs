// Stand-ins for the AdMob plugin (AdmobAd, AdmobAdListener) and Unity Ads (UnityEngine.Advertisements): not those services.
// They show no ad: they print what would be shown. An interstitial is ready once loaded, until shown; a rewarded video reports Finished, or the result a test sets.
using System;
using UnityEngine;

namespace AdmobAdLib { }

public class AdmobAdListener
{
	public static bool isInterstitialAdReady;
}

public class AdmobAd
{
	public enum BannerAdType { FULL_x1 }
	public enum AdLayout { BOTTOM }

	static AdmobAd instance = new AdmobAd();
	public static AdmobAd Instance() { return instance; }

	public void LoadBannerAd(BannerAdType type, AdLayout layout) { Console.WriteLine("(ad) banner loaded: " + type + " " + layout); }
	public void ShowBannerAd() { Console.WriteLine("(ad) banner shown"); }
	public void LoadInterstitialAd(bool show_on_load)
	{
		Console.WriteLine("(ad) interstitial loaded");
		AdmobAdListener.isInterstitialAdReady = true;
	}
	public void ShowInterstitialAd()
	{
		Console.WriteLine("(ad) interstitial shown");
		AdmobAdListener.isInterstitialAdReady = false;
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static ShowResult result = ShowResult.Finished;

		public static void Show(string zone_id, ShowOptions options)
		{
			Console.WriteLine("(ad) video shown: " + zone_id);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
