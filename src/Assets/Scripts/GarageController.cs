/*
 * Runs the garage screen: it shows one car object at a time from the cars array, lets the player
 * browse, buy and select cars, and saves the choices in PlayerPrefs. The index saved under CurCar
 * is the same key GameController reads to spawn the car. Every change of the shown car goes
 * through ShowCar, which refreshes the lock, price and select widgets through GarageGUIController.
 * Money goes through the PlayerMoney component on the same object, and AdsManager's reward
 * callback ends in FreeCoinsReward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GarageController : MonoBehaviour {

	public GameObject[] cars;
	public string nextSceneName;
	public string prevSceneName;
	public int freeCoinsReward = 1000;

	int curCarIndex;
	int selCarIndex;
	GarageGUIController guiController;
	PlayerMoney money;
	string menuSceneName = "menu";

	void Awake() {
		guiController = GetComponent<GarageGUIController>();
		money = GetComponent<PlayerMoney>();
	}

	// Use this for initialization
	void Start () {
		selCarIndex = PlayerPrefs.GetInt ("CurCar", 0);
		// A saved index at or past the array length falls back to car 0 and is saved again.
		if (selCarIndex >= cars.Length) {
			selCarIndex = 0;
			PlayerPrefs.SetInt ("CurCar", 0);
		}
		curCarIndex = selCarIndex;
		ShowCar (curCarIndex);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			Application.LoadLevel (menuSceneName);
		}
	}

	public void OnBtnExit() {
		Application.LoadLevel (menuSceneName);
	}

	public void OnBtnNext() {
		curCarIndex++;
		// Browsing wraps around: with 5 cars, next from index 4 shows car 0, and prev from car 0
		// shows car 4.
		if (curCarIndex == cars.Length) {
			curCarIndex = 0;
		}
		ShowCar (curCarIndex);
	}

	public void OnBtnPrev() {
		curCarIndex--;
		if (curCarIndex == -1) {
			curCarIndex = cars.Length - 1;
		}
		ShowCar (curCarIndex);
	}

	public void OnBtnBuy() {
		// Only opens a dialog; for example, 900 coins against a price of 1000 shows the no-money
		// dialog. The purchase itself happens in PlayerBuyCar.
		int playerMoney = money.GetMoney();
		int price = cars[curCarIndex].GetComponent<CarLocked>().carPrice;
		if (playerMoney >= price) {
			guiController.dialogBuying.SetActive (true);
		}
		else {
			guiController.dialogNoMoney.SetActive (true);
		}
	}

	public void OnBtnBuyPart() {
	}

    public void FreeCoinsReward()
    {
        money.AddMoney(freeCoinsReward);
    }

    public void OnBtnFreeCoins()
    {
        guiController.ShowDialogFreeCoins();
    }

	public void OnBtnShowRewardedVideo() {
		if (AdsManager.Instance) {
			if (!AdsManager.Instance.ShowAdsReward ()) {
				guiController.ShowDialogNoVideo ();
			}
		}
	}

	public void OnBtnSelect() {
		selCarIndex = curCarIndex;
		PlayerPrefs.SetInt ("CurCar", selCarIndex);
		ShowCar (curCarIndex);
	}

	/// <summary>
	/// Hides every car, shows the requested one, then updates the buttons to match it.
	/// </summary>
	void ShowCar(int index) {
		foreach (GameObject car in cars) {
			car.SetActive (false);
		}
		cars [index].SetActive (true);
		CheckCarLock ();
	}

	void CheckCarLock() {
		CarLocked cl = cars [curCarIndex].GetComponent<CarLocked> ();
		// The carLocked value set on the object is the default; once Car{index}Open is stored, it
		// is cleared for this session and the stored flag is not read again.
		if (cl.carLocked) {
			cl.carLocked = IsCarLocked ();
		}
		
		if (cl.carLocked) {
			// CarLocked turns the buy button on, so the season check below has to run afterwards
			// to hide it again.
			guiController.CarLocked (true);
			int seasonOpen = PlayerPrefs.GetInt ("OpenSeason", 0);
			// A locked car can be bought once its season is at most one past the opened season.
			// With OpenSeason 0, season-1 cars show the buy button, while season-2 cars show a
			// "Season 2" label instead.
			if (cl.availableAtSeason <= seasonOpen + 1) {
				guiController.lockSeasonLbl.SetActive (false);
				guiController.buyBtn.SetActive (true);
			}
			else {
				guiController.lockSeasonLbl.SetActive (true);
				guiController.lockSeasonLbl.GetComponent<Text> ().text = "Season   " + cl.availableAtSeason;
				guiController.buyBtn.SetActive (false);
			}
			guiController.SetPrice (cl.carPrice);
		} else {
			guiController.CarLocked (false);
			CheckCarSelect ();
		}
	}

	bool IsCarLocked() {
		// Key looks like Car3Open; a missing value or 0 means the car is still locked.
		int b = PlayerPrefs.GetInt ("Car" + curCarIndex + "Open", 0);
		if (b == 0) {
			return true;
		}
		else {
			return false;
		}
	}

	void CheckCarSelect() {
		// Clears the price, buy and lock widgets left over from a previously shown locked car.
		guiController.DisabledAll ();
		if (curCarIndex == selCarIndex) {
			guiController.CarSelected (true);
		}
		else {
			guiController.CarSelected (false);
		}
	}

	public void PlayerBuyCar () {
		int price = cars [curCarIndex].GetComponent<CarLocked> ().carPrice;
		// Does not check the balance here; that check happens in OnBtnBuy.
		money.AddMoney (-price);
		PlayerPrefs.SetInt ("Car" + curCarIndex + "Open", 1);
		cars [curCarIndex].GetComponent<CarLocked> ().carLocked = false;
		ShowCar (curCarIndex);
	}

	public void PlayerBuyPart() {
	}

	public Transform GetCarTransform() {
		return cars [curCarIndex].transform;
	}

	public int CurCarIndex {
		get {
			return curCarIndex;
		}
	}

	public void OnBtnNextScene() {
		SceneManager.LoadScene (nextSceneName, LoadSceneMode.Single);
	}

	public void OnBtnPrevScene() {
		SceneManager.LoadScene (prevSceneName, LoadSceneMode.Single);
	}
}
