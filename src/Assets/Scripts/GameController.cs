/*
 * Runs a race scene. Awake spawns the saved track and car, and the buttons toggle pause or reload
 * scenes. Finish records the finished track, opens seasons, pays out the drift score and requests
 * an end-of-mission ad. Pause and finish freeze play with a near-zero time scale and paused audio,
 * so each scene change resets both first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {

	public string[] trackPrefabName;
	public string[] carPrefabName;

	public GameObject btnPause;
	public GameObject pnlPause;
	public GameObject pnlFinish;
	public GameObject earnedMoney;

	Transform startPoint;
	bool isPause;


	void Awake() {
		int trackIndex = PlayerPrefs.GetInt ("CurTrack", 0);
		// The track must exist before StartPoint is looked up, because the car is placed at that
		// tagged object's position and rotation.
		GameObject tr = (GameObject) Instantiate (Resources.Load("Tracks/" + trackPrefabName[trackIndex]), Vector3.zero, Quaternion.identity);
		tr.SetActive (true);	
		Transform startTransform = GameObject.FindGameObjectWithTag ("StartPoint").transform;
		int carIndex = PlayerPrefs.GetInt ("CurCar", 0);
		GameObject car = (GameObject) Instantiate (Resources.Load("Cars/" + carPrefabName[carIndex]), startTransform.position, startTransform.rotation);
		car.SetActive (true);
	}

	public void OnBtnPause() {
		SetPause ();
	}

	public void OnBtnContinue() {
		SetPause ();
	}

	public void OnBtnRestart() {
		Time.timeScale = 1.0f;
		AudioListener.pause = false;
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

	public void OnBtnMainMenu() {
		Time.timeScale = 1.0f;
		AudioListener.pause = false;
		SceneManager.LoadScene (Constants.MENU_SCENE);
	}

	/// <summary>
	/// Both the pause and continue buttons call this toggle.
	/// </summary>
	public void SetPause() {
		isPause = !isPause;
		AudioListener.pause = isPause;
		pnlPause.SetActive (isPause);
		btnPause.SetActive (!isPause);
		Time.timeScale = isPause ? Constants.FREEZE_TIME : 1.0f;
	}

	public void Finish() {
		int trIndex = PlayerPrefs.GetInt ("CurTrack", 0);
		PlayerPrefs.SetInt ("FinTrack" + trIndex, 1);
		int finish = 0;
		// Tracks 0-2 form the first season and 3-5 the second; finishing all three tracks of a
		// season raises OpenSeason to 1 or 2.
		if (0 <= trIndex && trIndex < 3) {
			for (int i = 0; i < 3; i++) {
				int f = PlayerPrefs.GetInt ("FinTrack" + i, 0);
				if (f == 1) {
					finish++;
				}
			}
			if (finish == 3 && PlayerPrefs.GetInt ("OpenSeason", 0) < 1) {
				PlayerPrefs.SetInt ("OpenSeason", 1);
			}
		}
		else if (3 <= trIndex && trIndex < 6) {
			for (int i = 3; i < 6; i++) {
				int f = PlayerPrefs.GetInt ("FinTrack" + i, 0);
				if (f == 1) {
					finish++;
				}
			}
			if (finish == 3) {
				PlayerPrefs.SetInt ("OpenSeason", 2);
			}
		}

		pnlFinish.SetActive (true);
		AudioListener.pause = true;
		Time.timeScale = Constants.FREEZE_TIME;
		// Pays half the drift score, rounded down; for example, 1235 points earn 617.
		int earned = (int) Mathf.Floor (FindObjectOfType<DriftManager> ().trackDriftScore * 0.5f);
		earnedMoney.GetComponent<Text> ().text = earned.ToString ("###,###,###,###");
		FindObjectOfType<PlayerMoney> ().AddMoney (earned);

		if (AdsManager.Instance) {
			AdsManager.Instance.ShowAds (Location.MissionEnd);
		}
	}
}
