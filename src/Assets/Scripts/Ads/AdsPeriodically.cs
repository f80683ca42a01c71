/*
 * Calls AdsManager.ShowAds for the chosen location each time a countdown runs out, then restarts
 * the countdown from the inspector value. With showImmediate set, the first countdown is 5 seconds
 * instead.
 */
using UnityEngine;

public class AdsPeriodically : MonoBehaviour {

	public bool showImmediate;
	public float timeToShowAds = 0;

	public Location loc;
	float initTimeToShowAds;

	// Use this for initialization
	void Start () {
		initTimeToShowAds = timeToShowAds;
		if (showImmediate) {
			timeToShowAds = 5;
		}
	}
	
	// Update is called once per frame
	void Update () {
		timeToShowAds -= Time.deltaTime;
		if (timeToShowAds < 0) {
			if (AdsManager.Instance) {
				AdsManager.Instance.ShowAds (loc);
			}
			timeToShowAds = initTimeToShowAds;
		}
	}
}
