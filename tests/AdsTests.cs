/*
 * These tests play the ads flow and check what the ad networks print to the console. They cover
 * one ads manager that survives a reload, ads that wait and then rotate across networks, a
 * more-games action that depends on the market, an ads-off setting that outlives a restart, and a
 * lamp that blinks.
 */
using UnityEngine;
using Xunit;

public class AdsTests : Play {
	[Fact]
	public void InitKeepsOneAdsManagerAndLoadsTheMenu () {
		Start ();
		AdsManager ads = AdsManager.Instance;
		Assert.Equal ("Menu", Scene);
		Assert.True (ads && AdColony.IsVideoAvailable ("zone-gp"));
		UnityEngine.SceneManagement.SceneManager.LoadScene (Constants.INIT_SCENE);
		Frame ();
		// Reloading the init scene must keep the same instance, with exactly one active object
		// carrying the component.
		Assert.Same (ads, AdsManager.Instance);
		Assert.Single (PlayerLoop.Active (), o => o.GetComponent<AdsManager> ());
	}

	[Fact]
	public void AdsWaitTheirTimeAndRotate () {
		Start ();
		AdsManager ads = AdsManager.Instance;
		// Right after start the call shows nothing, but after 12 seconds the next scene load
		// brings an AdColony video.
		ads.ShowAds (Location.MainMenu);
		Assert.DoesNotContain ("AdColony", output.ToString ());
		Do ("wait 12");
		Do ("load Garage");
		Assert.Contains ("AdColony: video", output.ToString ());
		// After an ad, an immediate call shows nothing, while calls 30 seconds apart move on to
		// Unity Ads and then to Chartboost.
		ads.ShowAds (Location.MainMenu);
		Assert.DoesNotContain ("Unity Ads", output.ToString ());
		Do ("wait 30");
		ads.ShowAds (Location.MainMenu);
		Assert.Contains ("Unity Ads: video", output.ToString ());
		Do ("wait 30");
		ads.ShowAds (Location.Garage);
		Assert.Contains ("Chartboost: interstitial MainMenu", output.ToString ());
		Do ("wait 30");
		// With adsAtPause off, pausing shows no ad, and the Default interstitial appears only
		// after loading Level and waiting 61 seconds.
		ads.adsAtPause = false;
		ads.ShowAds (Location.Pause);
		Assert.DoesNotContain ("interstitial Default", output.ToString ());
		Do ("load Level");
		Do ("wait 61");
		Assert.Contains ("Chartboost: interstitial Default", output.ToString ());
	}

	[Fact]
	public void MoreGamesOpenTheDevelopersPageOnGooglePlayOnly () {
		Start ();
		AdsManager.Instance.ShowMoreGames ();
		Assert.Contains ("Open URL: " + Constants.ACC_LINK, output.ToString ());
		PlayerLoop.Reset ();
		Start (Market.Amazon);
		AdsManager.Instance.ShowMoreGames ();
		Assert.Contains ("Chartboost: more apps", output.ToString ());
	}

	[Fact]
	public void AdsStayOffAfterARestart () {
		Start ();
		AdsManager.Instance.TurnAdsOff ();
		Do ("wait 13");
		AdsManager.Instance.ShowAds (Location.MainMenu);
		// Destroying the manager and starting again acts as a restart, and the earlier off setting
		// must still block every video.
		Object.DestroyImmediate (AdsManager.Instance.gameObject);
		Start ();
		Do ("wait 13");
		AdsManager.Instance.ShowAds (Location.MainMenu);
		Assert.DoesNotContain ("video", output.ToString ());
	}

	[Theory]
	[InlineData (Market.GooglePlay, true)]
	[InlineData (Market.Amazon, false)]
	public void MarketButtonShowsOnGooglePlayOnly (Market market, bool shown) {
		Start (market);
		Assert.Equal (shown, Shown ("btnMoreGames"));
	}

	[Fact]
	public void BrokenLampBlinks () {
		Start ();
		int changes = 0;
		bool on = Shown ("light1");
		// The 600 frames give the lamp room to switch at least four times.
		for (int frame = 0; frame < 600; frame++) {
			Frame ();
			if (Shown ("light1") != on) changes++;
			on = Shown ("light1");
		}
		Assert.True (changes >= 4);
	}
}
