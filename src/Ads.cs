/*
 * Builds and loads an interstitial ad. When the user closes it, the handler clears GameManager's
 * isRestarting so the round-end wait can finish.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class Ads : MonoBehaviour {

    public InterstitialAd interstitial;

    public void RequestInterstitial(){
        string adUnitID = "YOUR_AD_UNIT_ID";
        // Each call creates a new ad object and subscribes the close handler to it.
        interstitial = new InterstitialAd(adUnitID);
        AdRequest request = new AdRequest.Builder().Build();

        interstitial.OnAdClosed += HandleOnClosed;

        interstitial.LoadAd(request);
    }

	public void HandleOnClosed (object sender, EventArgs args){
		GameManager.instance.isRestarting = false;
	}
}
