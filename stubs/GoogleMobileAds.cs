// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): a loaded ad is a placeholder, Show prints
// that it shows, and the start's Close stands for the user closing it. No ad network is reached.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd
	{
		string unitId;
		bool loaded, shown;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string unitId) { this.unitId = unitId; }

		public void LoadAd(AdRequest request) => loaded = true;
		public bool IsLoaded() => loaded;

		public void Show()
		{
			shown = true;
			Debug.Log("Ad " + unitId + " shows");
		}

		public void Close()
		{
			if (!shown) return;
			shown = loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
