/*
 * Keeps one ad component across scene loads. It requests an AdMob banner and interstitial as it
 * wakes and shows them or Chartboost ads on request. A later copy destroys itself and returns
 * before requesting anything, so only the first instance loads ads. Each new request destroys the
 * previous ad object first, and each interstitial shown is counted in the InterstitialShown pref
 * and then replaced by a fresh request.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;

public class AdsManager : MonoBehaviour {

	private static AdsManager _instance;

	public string admobBannerId = "ca-app-pub-banner";
	public string admobInterstitialId = "ca-app-pub-interstitial";

	public BannerView admobBanner;
	public InterstitialAd admobInterstitial;
	public bool isAdMobBannerLoaded;

	public static AdsManager instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<AdsManager>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	// The ads are requested on waking, so admobInterstitial is there for any Start that asks.
	void Awake () {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (this != _instance) {
			Destroy(gameObject);
			return;
		}
		RequestAdMobBanner();
		requestAdmobInterstitial();
	}

	public void RequestAdMobBanner () {
		if (admobBanner != null) {
			admobBanner.Destroy();
		}
		// The flag is cleared before the new banner loads, and its AdLoaded event sets it again.
		isAdMobBannerLoaded = false;
		admobBanner = new BannerView(admobBannerId, AdSize.Banner, AdPosition.Bottom);
		admobBanner.AdLoaded += () => isAdMobBannerLoaded = true;
		admobBanner.LoadAd(new AdRequest());
	}

	public void showAdmobBanner () {
		admobBanner.Show();
	}

	public void hideAdmobBanner () {
		admobBanner.Hide();
	}

	void requestAdmobInterstitial () {
		if (admobInterstitial != null) {
			admobInterstitial.Destroy();
		}
		admobInterstitial = new InterstitialAd(admobInterstitialId);
		admobInterstitial.LoadAd(new AdRequest());
	}

	public void showAdmobInterstitial () {
		if (!admobInterstitial.IsLoaded()) {
			// An interstitial that hasn't loaded yet shows nothing and isn't counted.
			return;
		}
		admobInterstitial.Show();
		PlayerPrefs.SetInt("InterstitialShown", PlayerPrefs.GetInt("InterstitialShown") + 1);
		requestAdmobInterstitial();
	}

	public void showChartBoostInterstitial () {
		Chartboost.showInterstitial(CBLocation.Default);
	}

	public void showChartBoostMoreGames () {
		Chartboost.showMoreApps(CBLocation.Default);
	}
}
