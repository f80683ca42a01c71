using UnityEngine;

public class AdsRunAtStart : MonoBehaviour {

	public Location loc;

	// Use this for initialization
	void Start () {
		// Does nothing in a scene loaded without an AdsManager.
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowAds (loc);
		}
	}
}
