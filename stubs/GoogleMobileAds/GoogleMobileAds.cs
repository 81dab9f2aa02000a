// Plain stand-in for the AdMob SDK: no ad network, an ad loads at once as a blank placeholder and showing one prints a line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdRequest { }

	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class BannerView {
		public event Action AdLoaded;
		private readonly string adUnitId;
		private bool shown;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { if (AdLoaded != null) AdLoaded(); }
		public void Show() { shown = true; Debug.Log("AdMob banner shown (" + adUnitId + ")"); }
		public void Hide() { if (shown) Debug.Log("AdMob banner hidden"); shown = false; }
		public void Destroy() { Hide(); }
	}

	public class InterstitialAd {
		private readonly string adUnitId;
		private bool loaded;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show() { if (loaded) Debug.Log("AdMob interstitial shown (" + adUnitId + ")"); loaded = false; }
		public void Destroy() { loaded = false; }
	}
}
