/*
 * Keeps one persistent ad controller that decides when, and through which of three ad networks
 * (AdColony, Unity Ads, Chartboost), to show interstitial and rewarded video ads. Start picks the
 * AdColony IDs for the configured market and configures that network. Update counts down a timer,
 * and ShowAds does nothing until the timer runs out. ShowAds checks a per-location switch, then
 * rotates through the networks for the menu and garage, or shows a Chartboost interstitial for
 * other locations. Network callbacks restart the timer, rotate the provider after repeated
 * failures and pay rewards through RewardUser. TurnAdsOff stores a PlayerPrefs value that Awake
 * reads back to block ShowAds on later runs.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Ads location.
/// </summary>
public enum Location {
	MainMenu,
	Garage,
	Loading,
	Pause,
	MissionEnd,
	InGame
}

/// <summary>
/// Market name.
/// </summary>
public enum Market { GooglePlay, Amazon, AppStore }

/// <summary>
/// Ads name.
/// </summary>
public enum Ads { AdColony, UnityAds, Chartboost }

public class AdsManager : MonoBehaviour {
	/// <summary>
	/// Chooses which trio of AdColony IDs Start uses, whether Unity Ads is tried (Google Play and
	/// App Store only) and what ShowMoreGames opens.
	/// </summary>
	public Market market;

	/// <summary>
	/// Passed to AdColony.Configure as the app version.
	/// </summary>
	public string bundleVersion;
	/// <summary>
	/// Per-market AdColony IDs; Start copies one app, zone and rewarded-zone trio into the private
	/// fields below, and an empty app ID skips configuration.
	/// </summary>
	public string adcolonyAppId_GP;
	public string adcolonyZone_GP;
	public string adcolonyZoneV4VC_GP;
	public string adcolonyAppId_Amazon;
	public string adcolonyZone_Amazon;
	public string adcolonyZoneV4VC_Amazon;
	public string adcolonyAppId_AppStore;
	public string adcolonyZone_AppStore;
	public string adcolonyZoneV4VC_AppStore;

	[Space(5)]
	public string unityadsZoneV4VC;
	public string unityadsDefaultZone;

	[Space(5)]
	public bool adsInMainMenu;
	public bool adsInGarage;
	public bool adsInLoading;
	public bool adsAtPause;
	public bool adsAtMissionEnd;
	public bool adsInGame;

	/// <summary>
	/// Seconds ShowAds stays silent after an ad is displayed; the first wait after Start is a fixed
	/// 12 seconds instead.
	/// </summary>
	public float delayBetweenAds;

	/// <summary>
	/// Set by the first AdsManager to wake; callers test it before use.
	/// </summary>
	public static AdsManager Instance { get; private set; }

	/// <summary>
	/// When set, Start loads levelName at once, and the manager carries over into that scene
	/// because it is kept across loads.
	/// </summary>
	public bool autoLoadNextScene;
	public string levelName;

	/// <summary>
	/// Network ShowThreeAdsType tries first; it is advanced by ResetAdsTimer and after three
	/// main-menu load failures.
	/// </summary>
	Ads curAdsId 	 = Ads.AdColony;
	/// <summary>
	/// Network ShowAdsReward tries first; it is advanced after every call.
	/// </summary>
	Ads curAdsV4VCId = Ads.AdColony;

	string adcolonyAppId;
	string adcolonyZone;
	string adcolonyZoneV4VC;

	/// <summary>
	/// Gate for ShowAds: Update lowers the delay each frame and raises the flag once the delay
	/// drops below zero.
	/// </summary>
	bool itsTimeToShowAds = false;
	float timeToShowAdsDelay;

	/// <summary>
	/// Chartboost main-menu load failures since the last shown rotation ad; reset at three.
	/// </summary>
	int fail = 0;

	string pubLink = Constants.ACC_LINK;

	/// <summary>
	/// Set when the stored PlayerPrefs value matches adsOffCode; it blocks ShowAds but not
	/// ShowAdsReward.
	/// </summary>
	bool adsOff;

	/// <summary>
	/// Value written by TurnAdsOff and compared in Awake.
	/// </summary>
	string adsOffCode = "gNeuY6v89q";

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		// A second manager created by loading a scene again destroys its own object, so the first
		// instance is the one kept across scene loads.
		if (Instance) {
			DestroyImmediate (gameObject);
		}
		else {
			DontDestroyOnLoad (gameObject);
			Instance = this;
		}

		// With no stored value, the empty default leaves ads on.
		string stat = PlayerPrefs.GetString ("SdaStat", string.Empty);
		if (stat.Equals (adsOffCode)) {
			adsOff = true;
		}
	}

	#region Subscrabe to events from Chartboost

	/// <summary>
	/// Chartboost callbacks are attached while enabled and detached in OnDisable, so a disabled
	/// manager receives none of them.
	/// </summary>
	void OnEnable() {
		// Listen to all impression-related events
		ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		ChartboostSDK.Chartboost.didClickInterstitial += didClickInterstitial;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
	}

	void OnDisable() {
		// Remove event handlers
		ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		ChartboostSDK.Chartboost.didClickInterstitial -= didClickInterstitial;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}
	#endregion

	#region Subscrabe to events from AdColony
	void Start () {
		// AdColony reports rewarded results through this delegate, which pays out only on success.
		AdColony.OnV4VCResult = this.OnV4VCResult;

		switch (market) {
		case Market.GooglePlay:
			adcolonyAppId 	  = adcolonyAppId_GP;
			adcolonyZone 	  = adcolonyZone_GP;
			adcolonyZoneV4VC  = adcolonyZoneV4VC_GP;
			break;
		case Market.Amazon:
			adcolonyAppId 	  = adcolonyAppId_Amazon;
			adcolonyZone 	  = adcolonyZone_Amazon;
			adcolonyZoneV4VC  = adcolonyZoneV4VC_Amazon;
			break;
		case Market.AppStore:
			adcolonyAppId 	  = adcolonyAppId_AppStore;
			adcolonyZone 	  = adcolonyZone_AppStore;
			adcolonyZoneV4VC  = adcolonyZoneV4VC_AppStore;
			break;
		}
		// A market with no app ID leaves AdColony unconfigured.
		if (adcolonyAppId != null && !adcolonyAppId.Equals (string.Empty)) {
			AdColony.Configure (
				bundleVersion, // your app's version number.
				adcolonyAppId, // your app ID from AdC.
				adcolonyZone, adcolonyZoneV4VC // your AdC Zone IDs from AdC.
			);
		}

		// The first ad can appear 12 seconds after start, whatever delayBetweenAds is set to.
		timeToShowAdsDelay = 12;

		if (autoLoadNextScene) {
			Application.LoadLevel (levelName);
		}

		// Preloads the Chartboost more-apps page that ShowMoreGames shows outside Google Play.
		ChartboostSDK.Chartboost.cacheMoreApps(ChartboostSDK.CBLocation.Default);
	}

	#endregion

	// Update is called once per frame
	void Update () {
		// Once the flag is raised the countdown stops; only a shown ad lowers the flag and
		// restarts the delay.
		if (!adsOff) {
			if (!itsTimeToShowAds) {
				timeToShowAdsDelay -= Time.deltaTime;
				if (timeToShowAdsDelay < 0) {
					itsTimeToShowAds = true;
				}
			}
		}
	}

	/// <summary>
	/// Shows the ads.
	/// </summary>
	/// <param name="loc">Location where ads running.</param>
	public void ShowAds(Location loc) {
		// The menu and garage use the rotating video networks. Every other location shows a
		// Chartboost interstitial at the Default location, whose display callback restarts the
		// delay without rotating providers.
		if (!adsOff && itsTimeToShowAds) {
			switch(loc) {
			case Location.MainMenu:
				if (adsInMainMenu) {
					ShowThreeAdsType ();
				}
				break;
			case Location.Garage:
				if (adsInGarage) {
					ShowThreeAdsType ();
				}
				break;
			case Location.Loading:
				if (adsInLoading) {
					ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
				}
				break;
			case Location.Pause:
				if (adsAtPause) {
					ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
				}
				break;
			case Location.MissionEnd:
				if (adsAtMissionEnd) {
					ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
				}
				break;
			case Location.InGame:
				if (adsInGame) {
					ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Shows the ads with a specific random sequence.
	/// </summary>
	void ShowThreeAdsType() {
		// Tries the current network first, then falls back in a fixed order. AdColony and Unity
		// Ads shows reset the timer here, while Chartboost interstitials at MainMenu reset it
		// later in didDisplayInterstitial. Example: with curAdsId at UnityAds on Amazon, Unity Ads
		// is skipped, AdColony is tried, and Chartboost is the last resort.
		switch (curAdsId) {
		case Ads.AdColony:
			if (AdColony.IsVideoAvailable (adcolonyZone)) {
				AdColony.ShowVideoAd (adcolonyZone);
				ResetAdsTimer ();
			}
			else 
			if (MarketUsingUnityAds() && Advertisement.IsReady (unityadsDefaultZone)) {
				Advertisement.Show (unityadsDefaultZone);
				ResetAdsTimer ();
			}
			else {
				ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.MainMenu);
			}
			break;
		case Ads.UnityAds:
			if (MarketUsingUnityAds() && Advertisement.IsReady (unityadsDefaultZone)) {
				Advertisement.Show (unityadsDefaultZone);
				ResetAdsTimer ();
			}
			else 
			if (AdColony.IsVideoAvailable (adcolonyZone)) {
				AdColony.ShowVideoAd (adcolonyZone);
				ResetAdsTimer ();
			}
			else {
				ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.MainMenu);
			}
			break;
		case Ads.Chartboost:
			// With Chartboost as the current choice, an interstitial is shown directly, with no
			// video fallback.
			ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.MainMenu);
			break;
		}
	}

	/// <summary>
	/// Shows the more games.
	/// </summary>
	public void ShowMoreGames() {
		// Google Play builds open pubLink; other markets show the Chartboost more-apps page cached
		// in Start.
		if (market == Market.GooglePlay) {
			Application.OpenURL (pubLink);
		}
		else {
			ChartboostSDK.Chartboost.showMoreApps (ChartboostSDK.CBLocation.Default);
		}
	}

	/// <summary>
	/// Shows the reward ads.
	/// </summary>
	/// <returns><c>true</c>, if ads reward was shown, <c>false</c> otherwise.</returns>
	public bool ShowAdsReward() {
		// The return value only says whether a rewarded video started; the reward itself arrives
		// later through the network's callback.
		bool adShowed = false;

		switch (curAdsV4VCId) {
		case Ads.AdColony:
			if (AdColony.IsV4VCAvailable (adcolonyZoneV4VC)) {
				adShowed = true;
				AdColony.OfferV4VC (true, adcolonyZoneV4VC);	// "true" param displays result popup.
				// After showing a video from another network, a missing Chartboost rewarded video
				// is cached so it can serve as a later fallback.
				if (!ChartboostSDK.Chartboost.hasRewardedVideo (ChartboostSDK.CBLocation.Default)) {
					ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
				}
			}
			else
			if (MarketUsingUnityAds() && Advertisement.IsReady (unityadsZoneV4VC)) {   //Check if a Rewarded Ad is available
				adShowed = true;
				var options = new ShowOptions { resultCallback = HandleShowResult };  //HandleShowResult is a custom method that handles the response from the Advertising SDK.
				Advertisement.Show (unityadsZoneV4VC, options);		//Shows Rewarded Ad
				if (!ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
					ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
				}
			}
			else
			if (ChartboostSDK.Chartboost.hasRewardedVideo (ChartboostSDK.CBLocation.Default)) {
				adShowed = true;
				ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
			}
			else {
				// Nothing is ready: start caching Chartboost so a later call may succeed, and
				// report false so the caller can tell the player.
				if (!ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
					ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
				}
				adShowed = false;
			}
			break;
		case Ads.UnityAds:
			if (MarketUsingUnityAds() && Advertisement.IsReady (unityadsZoneV4VC)) {   //Check if a Rewarded Ad is available
				adShowed = true;
				var options = new ShowOptions { resultCallback = HandleShowResult };  //HandleShowResult is a custom method that handles the response from the Advertising SDK.
				Advertisement.Show (unityadsZoneV4VC, options);		//Shows Rewarded Ad
				if (!ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
					ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
				}
			}
			else 
			if (AdColony.IsV4VCAvailable (adcolonyZoneV4VC)) {
				adShowed = true;
				AdColony.OfferV4VC (true, adcolonyZoneV4VC);	// "true" param displays result popup.
				if (!ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
					ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
				}
			}
			else
			if (ChartboostSDK.Chartboost.hasRewardedVideo (ChartboostSDK.CBLocation.Default)) {
				adShowed = true;
				ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
			}
			else {
				if (!ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
					ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
				}
				adShowed = false;
			}
			break;
		case Ads.Chartboost:
			if (ChartboostSDK.Chartboost.hasRewardedVideo (ChartboostSDK.CBLocation.Default)) {
				adShowed = true;
				ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
			}
			else
			if (MarketUsingUnityAds() && Advertisement.IsReady (unityadsZoneV4VC)) {   //Check if a Rewarded Ad is available
				adShowed = true;
				var options = new ShowOptions { resultCallback = HandleShowResult };  //HandleShowResult is a custom method that handles the response from the Advertising SDK.
				Advertisement.Show (unityadsZoneV4VC, options);		//Shows Rewarded Ad
				if (!ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
					ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
				}
			}
			else
			if (AdColony.IsV4VCAvailable (adcolonyZoneV4VC)) {
				adShowed = true;
				AdColony.OfferV4VC (true, adcolonyZoneV4VC);	// "true" param displays result popup.
				if (!ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
					ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
				}
			}
			else {
				if (!ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
					ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
				}
				adShowed = false;
			}
			break;
		}
		// The rotation wraps to UnityAds, not AdColony, so AdColony leads only on the first call:
		// AdColony, UnityAds, Chartboost, UnityAds, Chartboost, and so on.
		curAdsV4VCId++;
		if (curAdsV4VCId > Ads.Chartboost) {
			curAdsV4VCId = Ads.UnityAds;
		}
		return adShowed;
	}

	/// <summary>
	/// All three networks pay out through the garage's FreeCoinsReward, found by a scene search
	/// when the reward arrives.
	/// </summary>
	void RewardUser() {
		FindObjectOfType<GarageController>().FreeCoinsReward();
	}

	/// <summary>
	/// Raises the V4VC result event.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="name">Name.</param>
	/// <param name="amount">Amount.</param>
	void OnV4VCResult(bool success, string name, int amount) {
		if (success) {
			RewardUser ();
		}
	}

	// Chartboost subscribe
	void didCloseInterstitial(ChartboostSDK.CBLocation location) {
		WaitAds (false);
	}

	void didDisplayInterstitial(ChartboostSDK.CBLocation location) {
		WaitAds (true);
		// MainMenu interstitials come from the video rotation, so they also rotate the provider
		// and clear the failure count; other locations only restart the delay.
		if (location == ChartboostSDK.CBLocation.MainMenu) {	// if user show main menu ads, reset timer
			ResetAdsTimer ();
		}
		else {
			itsTimeToShowAds = false;
			timeToShowAdsDelay = delayBetweenAds;
		}
	}
	
	void didClickInterstitial(ChartboostSDK.CBLocation location) {
		WaitAds (false);
	}

	void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward) {
		RewardUser ();
	}

	void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {
		// Only MainMenu failures count, because that location is the rotation's Chartboost
		// fallback. On the third failure the first-choice network moves on; for example,
		// Chartboost wraps to UnityAds.
		if (location == ChartboostSDK.CBLocation.MainMenu) {
			fail++;
			if (fail == 3) {
				fail = 0;
				curAdsId++;
				if (curAdsId > Ads.Chartboost) {
					curAdsId = Ads.UnityAds;
				}
			}
		}
	}

	/// <summary>
	/// Waits the ads.
	/// </summary>
	/// <param name="wait">If set to <c>true</c> wait.</param>
	void WaitAds(bool wait) {
	}

	/// <summary>
	/// Called after each shown rotation ad. It moves to the next network (wrapping to UnityAds),
	/// closes the ShowAds gate for delayBetweenAds seconds and clears the failure count.
	/// </summary>
	void ResetAdsTimer() {
		curAdsId++;
		if (curAdsId > Ads.Chartboost) {
			curAdsId = Ads.UnityAds;
		}
		itsTimeToShowAds = false;
		timeToShowAdsDelay = delayBetweenAds;
		fail = 0;
	}

	bool MarketUsingUnityAds() {
		// Amazon builds never try Unity Ads.
		if (market == Market.GooglePlay || market == Market.AppStore) {
			return true;
		}
		return false;
	}

	private void HandleShowResult(ShowResult result)   //ShowResult is an enum with the 3 states to identify if result was a success, a skip, or a failure.
	{
		// Only a finished Unity Ads video is rewarded; skipped and failed ones are just logged.
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			RewardUser ();
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	/// <summary>
	/// Turns the ads off.
	/// </summary>
	public void TurnAdsOff() {
		// Persists the off state so that Awake sets adsOff again on later launches.
		adsOff = true;
		PlayerPrefs.SetString ("SdaStat", adsOffCode);
	}
}
