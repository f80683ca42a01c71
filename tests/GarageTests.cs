/*
 * These tests drive the garage through its button handlers and check which objects are active and
 * what the labels say. Browsing wraps around three cars. A locked car shows either a price or a
 * season label. Buying needs money and is saved, the selected car is stored and spawned in the
 * race, free coins come from a rewarded video only on Google Play, and the leaving buttons load
 * fixed scenes.
 */
using UnityEngine;
using Xunit;

public class GarageTests : Play {
	[Fact]
	public void BrowsingShowsOneCarAtATimeWithItsLock () {
		Start (scene: "Garage");
		Assert.True (Shown ("car0") && Shown ("selectLbl") && !Shown ("selectBtn") && !Shown ("priceLbl"));
		Do ("OnBtnNext");
		Assert.True (Shown ("car1") && !Shown ("car0") && Shown ("buyBtn") && Shown ("lockIcon"));
		Assert.Equal ("price : 2000", Text ("priceLbl"));
		Do ("OnBtnNext");
		Assert.True (Shown ("car2") && !Shown ("buyBtn"));
		// Car2 is locked by season rather than by price, so it shows no buy button.
		Assert.Equal ("Season   2", Text ("lockSeasonLbl"));
		Do ("OnBtnNext");
		Assert.True (Shown ("car0") && !Shown ("lockSeasonLbl"));
		Do ("OnBtnPrev");
		Assert.True (Shown ("car2"));
		// Raising OpenSeason to 1 turns car2's season lock into a buy button, and stepping away
		// and back refreshes the view.
		PlayerPrefs.SetInt ("OpenSeason", 1);
		Do ("OnBtnNext");
		Do ("OnBtnPrev");
		Assert.True (Shown ("buyBtn") && !Shown ("lockSeasonLbl"));
	}

	[Fact]
	public void BuyingNeedsTheMoneyAndOpensTheCarForGood () {
		Start (scene: "Garage");
		Do ("OnBtnNext");
		// Car1 costs 2000, so with no money the no-money dialog opens. After 6000 is added, the
		// purchase leaves 6000 − 2000 = 4000.
		Do ("OnBtnBuy");
		Assert.True (Shown ("dialogNoMoney") && !Shown ("dialogBuying"));
		Object.FindObjectOfType<PlayerMoney> ().AddMoney (6000);
		Do ("OnBtnBuy");
		Assert.True (Shown ("dialogBuying"));
		Do ("PlayerBuyCar");
		Assert.Equal (4000, Money);
		Assert.True (Shown ("selectBtn") && !Shown ("buyBtn") && !Shown ("lockIcon"));
		// Reloading the garage proves the purchase was saved and not only shown.
		Do ("load Garage");
		Do ("OnBtnNext");
		Assert.True (Shown ("selectBtn") && !Shown ("lockIcon"));
	}

	[Fact]
	public void SelectedCarIsSavedAndRaced () {
		PlayerPrefs.SetInt ("Car1Open", 1);
		Start (scene: "Garage");
		Do ("OnBtnNext");
		Do ("OnBtnSelect");
		Assert.Equal (1, PlayerPrefs.GetInt ("CurCar", 0));
		Assert.True (Shown ("selectLbl") && !Shown ("selectBtn"));
		Do ("OnBtnNext");
		Assert.False (Shown ("selectBtn"));
		Do ("OnBtnNextScene");
		Assert.True (Shown ("car1(Clone)"));
	}

	[Theory]
	[InlineData (Market.GooglePlay, 1000, false)]
	[InlineData (Market.Amazon, 0, true)]
	public void FreeCoinsComeFromARewardedVideo (Market market, int money, bool noVideo) {
		Start (market, "Garage");
		Do ("OnBtnFreeCoins");
		Assert.True (Shown ("dialogFreeCoins"));
		Do ("OnBtnShowRewardedVideo");
		// On Google Play the video pays 1000. On Amazon no video plays, the money stays 0 and the
		// no-video dialog opens.
		Assert.Equal (money, Money);
		Assert.Equal (noVideo, Shown ("dialogNoVideo"));
	}

	[Theory]
	[InlineData ("OnBtnExit", "Menu")]
	[InlineData ("key Escape", "Menu")]
	[InlineData ("OnBtnNextScene", "Level")]
	[InlineData ("OnBtnPrevScene", "Menu")]
	public void LeavingLoadsTheNextScene (string line, string scene) {
		Start (scene: "Garage");
		Do (line);
		Frame ();
		Assert.Equal (scene, Scene);
	}

	[Fact]
	public void MoneyIsKeptAcrossScenesAndShownInTheGarage () {
		Start (scene: "Level");
		Object.FindObjectOfType<PlayerMoney> ().AddMoney (6000);
		Do ("load Garage");
		Assert.Equal ("6000", Text ("moneyTxt"));
		Do ("OnBtnNext");
		Do ("PlayerBuyCar");
		Assert.Equal ("4000", Text ("moneyTxt"));
		UnityEngine.UI.Text money = Object.FindObjectOfType<GarageGUIController> ().moneyTxt;
		// After a purchase the money text turns red and loses that color within 1.1 seconds.
		Assert.Equal (Color.red, money.color);
		Do ("wait 1.1");
		Assert.NotEqual (Color.red, money.color);
	}
}
