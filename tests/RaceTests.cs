/*
 * These tests play the race scene. They check that the chosen car and track spawn at the start
 * point, that pause freezes time and audio, that drift is scored only inside the angle window and
 * half paid at the finish, that finishes open seasons, and that steering ramps toward the tilt
 * while brake overrides accelerate.
 */
using UnityEngine;
using Xunit;

public class RaceTests : Play {
	[Fact]
	public void ChosenCarStartsAtTheChosenTracksStartPoint () {
		PlayerPrefs.SetInt ("CurTrack", 4);
		PlayerPrefs.SetInt ("CurCar", 2);
		Start (scene: "Level");
		GameObject car = GameObject.FindGameObjectWithTag (Constants.PLAYER_TAG);
		Assert.Equal ("car2(Clone)", car.name);
		Assert.True (Shown ("track4(Clone)"));
		Assert.Equal (new Vector3 (0, 0, 5), car.transform.position);
	}

	[Fact]
	public void PauseFreezesAndTheButtonsResumeOrLeave () {
		Start (scene: "Level");
		Do ("OnBtnPause");
		Assert.Equal (Constants.FREEZE_TIME, Time.timeScale);
		Assert.True (AudioListener.pause && Shown ("pnlPause") && !Shown ("btnPause"));
		Do ("OnBtnContinue");
		Assert.Equal (1f, Time.timeScale);
		Assert.True (!AudioListener.pause && !Shown ("pnlPause") && Shown ("btnPause"));
		Do ("OnBtnPause");
		Do ("OnBtnRestart");
		Assert.Equal ("Level", Scene);
		Assert.True (Time.timeScale == 1f && !AudioListener.pause && !Shown ("pnlPause"));
		Do ("OnBtnPause");
		Do ("OnBtnMainMenu");
		Assert.Equal ("Menu", Scene);
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void DriftScoreIsHalfPaidAtTheFinish () {
		Start (scene: "Level");
		DriftManager drift = Object.FindObjectOfType<DriftManager> ();
		Do ("drive 20 0");
		Do ("wait 1");
		Assert.Equal (0f, drift.trackDriftScore);
		// A 30° slide at speed 20 for one second adds about 30·20·1 = 600, hence the 550–650
		// range. The 0° and 180° drives lie outside the angle window and add nothing.
		Do ("drive 20 30");
		Do ("wait 1");
		Assert.InRange (drift.trackDriftScore, 550f, 650f);
		float drifted = drift.trackDriftScore;
		Do ("drive 20 180");
		Do ("wait 1");
		Assert.Equal (drifted, drift.trackDriftScore);
		// The payment is half the score rounded down, so a score of 600 pays 300, which is shown
		// with group separators.
		int earned = (int) Mathf.Floor (drift.trackDriftScore * 0.5f);
		Do ("finish");
		Assert.True (Shown ("pnlFinish"));
		Assert.Equal (earned.ToString ("###,###,###,###"), Text ("earnedMoney"));
		Assert.Equal (earned, Money);
		Assert.Equal (1, PlayerPrefs.GetInt ("FinTrack0", 0));
		Assert.Equal (Constants.FREEZE_TIME, Time.timeScale);
	}

	[Fact]
	public void ThirdFinishedTrackOfASeasonOpensTheNext () {
		Start (scene: "Level");
		GameController game = Object.FindObjectOfType<GameController> ();
		int[] opened = new int [6];
		for (int track = 0; track < 6; track++) {
			PlayerPrefs.SetInt ("CurTrack", track);
			game.Finish ();
			opened [track] = PlayerPrefs.GetInt ("OpenSeason", 0);
		}
		// Every third finished track raises OpenSeason, to 1 after track 2 and to 2 after track 5.
		// Finishing track 0 again leaves it at 2.
		Assert.Equal (new [] { 0, 0, 1, 1, 1, 2 }, opened);
		PlayerPrefs.SetInt ("CurTrack", 0);
		game.Finish ();
		Assert.Equal (2, PlayerPrefs.GetInt ("OpenSeason", 0));
	}

	[Fact]
	public void SteerFollowsTheTiltAndBrakeWins () {
		Start (scene: "Level");
		InputManager input = Object.FindObjectOfType<InputManager> ();
		Do ("tilt 1");
		// Steer approaches the tilt gradually, reaching one sixth after the first step and the
		// full value after one second.
		Assert.Equal (1f / 6, input.Steer, 3);
		Do ("wait 1");
		Assert.Equal (1f, input.Steer, 2);
		Assert.Equal (0f, input.AccelerateF);
		input.Accelerate = true;
		Assert.Equal (1f, input.AccelerateF);
		// With both Accelerate and Brake set, AccelerateF is −1, so brake wins.
		input.Brake = true;
		Assert.Equal (-1f, input.AccelerateF);
	}
}
