/*
 * Throttles interstitial ads with a shared static call counter and preloads an ad when none is
 * ready.
 */
using UnityEngine;

public class KpSkippableInterstitialAd : MonoBehaviour {
	private const int LOAD_AT = 1;
	private static int _tryCount = 0;
	public static int tryCount{
		get{
			return _tryCount;	
		}
		private set{
			_tryCount = value;
		}
	}

	public static bool isReady{
		get{
			return AdmobAdListener.isInterstitialAdReady;
		}
	}
	
	public static bool TryShowInsterstitialAd(int showAt = LOAD_AT){
		bool result = false;
		// Example with showAt 3: call 1 only counts, and also requests a load if no ad is ready.
		// Call 2 only counts. Call 3 shows the ad and resets the count to 0; with no ad ready, it
		// requests a load and drops back to 2, so the next call tries again.
		tryCount++;
		if(tryCount >= showAt){
			if(isReady){
				AdmobAd.Instance().ShowInterstitialAd();
				tryCount = 0;
				result = true;
			}else{
				AdmobAd.Instance().LoadInterstitialAd(true);
				tryCount--;
			}
		}
		
		if(tryCount == LOAD_AT && !isReady){
			AdmobAd.Instance().LoadInterstitialAd(true);
		}
		
		return result;
	}
}
