// Stand-in for the Google Mobile Ads plugin: the interstitial API, its client interfaces and the Android
// clients that the game's GoogleMobileAdsClientFactory builds. The ad network stand-in loads a blank ad
// at once and reports it; showing it logs the ad unit shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Common
{
	public interface IAdListener
	{
		void FireAdLoaded();
	}

	public interface IGoogleMobileAdsBannerClient { }

	public interface IGoogleMobileAdsInterstitialClient
	{
		void CreateInterstitialAd(string adUnitId);
		void LoadAd(Api.AdRequest request);
		bool IsLoaded();
		void ShowInterstitial();
		void DestroyInterstitial();
	}
}

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd : Common.IAdListener
	{
		readonly Common.IGoogleMobileAdsInterstitialClient client;
		public event EventHandler<EventArgs> AdLoaded;

		public InterstitialAd(string adUnitId)
		{
			client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient(this);
			client.CreateInterstitialAd(adUnitId);
		}

		public void LoadAd(AdRequest request) => client.LoadAd(request);
		public bool IsLoaded() => client.IsLoaded();
		public void Show() => client.ShowInterstitial();
		public void Destroy() => client.DestroyInterstitial();
		public void FireAdLoaded() => AdLoaded?.Invoke(this, EventArgs.Empty);
	}
}

namespace GoogleMobileAds.Android
{
	public class AndroidBannerClient : Common.IGoogleMobileAdsBannerClient
	{
		public AndroidBannerClient(Common.IAdListener listener) { }
	}

	public class AndroidInterstitialClient : Common.IGoogleMobileAdsInterstitialClient
	{
		readonly Common.IAdListener listener;
		string adUnitId;
		bool loaded;

		public AndroidInterstitialClient(Common.IAdListener listener) => this.listener = listener;
		public void CreateInterstitialAd(string adUnitId) => this.adUnitId = adUnitId;
		public bool IsLoaded() => loaded;
		public void DestroyInterstitial() => loaded = false;

		public void LoadAd(Api.AdRequest request)
		{
			// The ad is marked loaded and AdLoaded fires at once, inside this call; the real
			// plugin fetches the ad over the network and reports it later.
			loaded = true;
			Debug.Log("interstitial loaded: " + adUnitId);
			listener.FireAdLoaded();
		}

		public void ShowInterstitial()
		{
			// This only logs; no ad is displayed.
			if (loaded)
				Debug.Log("interstitial shown: " + adUnitId);
			loaded = false;
		}
	}
}
