using UnityEngine;

public class ButtonDisabler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Without an AdsManager the object keeps its scene state; otherwise it is shown only for
		// Google Play.
		if (AdsManager.Instance) {
			if (AdsManager.Instance.market == Market.GooglePlay) {
				gameObject.SetActive (true);
			}
			else {
				gameObject.SetActive (false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
