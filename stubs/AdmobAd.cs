// Stand-in for the ad service's plug-in: no ads are fetched; it prints what it was asked to do.
using UnityEngine;

public class AdmobAd {
	static readonly AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance () {
		return instance;
	}

	public void LoadInterstitialAd (bool isHidden) {
		Host.Print("Interstitial ad loaded");
	}

	public void ShowInterstitialAd () {
		Host.Print("Interstitial ad shown");
	}
}
