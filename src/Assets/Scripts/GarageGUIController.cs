/*
 * Holds the garage's UI objects and switches them on and off for GarageController: the lock state,
 * the price label, the select button or label, the dialogs and the money text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GarageGUIController : MonoBehaviour {

	public GameObject selectBtn;
	public GameObject selectLbl;
	public GameObject priceLbl;
	public GameObject buyBtn;
	public GameObject lockIcon;
	public GameObject lockSeasonLbl;

	public GameObject dialogBuying;
	public GameObject dialogNoMoney;
	public GameObject dialogNoVideo;
	public GameObject dialogFreeCoins;

	public GameObject btnShop;
	public GameObject shop;

	public Text moneyTxt;

	string prefacePrice = "price : ";

	void Awake() {
		btnShop.SetActive (true);
	}

	public void CarLocked(bool locked) {
		selectBtn.SetActive (!locked);
		// The selected label is always hidden here; CarSelected shows it for unlocked cars.
		selectLbl.SetActive (false);
		priceLbl.SetActive (locked);
		buyBtn.SetActive (locked);
		lockIcon.SetActive (locked);
	}

	public void SetPrice(int price) {
		priceLbl.GetComponent<Text> ().text = prefacePrice + price;
	}

	public void CarSelected(bool selected) {
		selectBtn.SetActive (!selected);
		selectLbl.SetActive (selected);
	}

	public void ShowDialogNoVideo() {
		dialogNoVideo.SetActive (true);
	}

    public void ShowDialogFreeCoins()
    {
        dialogFreeCoins.SetActive(true);
    }

	public void ShowMoney(string message) {
		moneyTxt.text = message;
	}

	/// <summary>
	/// Shows the message in the given colour for one second, then restores the colour the text had
	/// when this was called.
	/// </summary>
	public void ShowMoney(string message, Color clr) {
		moneyTxt.text = message;
		StartCoroutine ("ChangeColor", clr);
	}

	IEnumerator ChangeColor(Color clr) {
		Color tmpColor = moneyTxt.color;
		moneyTxt.color = clr;
		yield return new WaitForSeconds (1.0f);
		moneyTxt.color = tmpColor;
	}

	/// <summary>
	/// Hides every per-car widget, so only the calls that follow decide what is shown.
	/// </summary>
	public void DisabledAll() {
		selectBtn.SetActive (false);
		selectLbl.SetActive (false);
		priceLbl.SetActive (false);
		buyBtn.SetActive (false);
		lockIcon.SetActive (false);
	}

	public void ShowPartPrice(string price) {
	}

	public void ShowInstalled() {
	}
}
