/*
 * Stores money as the PlayerPrefs integer "Money", 0 when unset; a GarageGUIController on the same
 * object shows the total at Start and after each change, green for an amount of zero or more, red
 * below.
 */
using UnityEngine;

public class PlayerMoney : MonoBehaviour {

	GarageGUIController guiController;

	void Awake () {
		guiController = GetComponent<GarageGUIController> ();
	}

	void Start () {
		if (guiController) {
			guiController.ShowMoney (GetMoney ().ToString ());
		}
	}

	public int GetMoney () {
		return PlayerPrefs.GetInt ("Money", 0);
	}

	public void AddMoney (int amount) {
		int money = GetMoney () + amount;
		PlayerPrefs.SetInt ("Money", money);
		if (guiController) {
			guiController.ShowMoney (money.ToString (), amount >= 0 ? Color.green : Color.red);
		}
	}
}
