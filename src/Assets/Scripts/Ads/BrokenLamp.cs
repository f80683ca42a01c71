/*
 * Makes the children of this object flicker. A coroutine started in Start loops forever, switching
 * every child off, on, off and on with random pauses of up to 0.2 seconds each.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrokenLamp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine ("Blinking");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator Blinking() {
		while(true) {
			foreach (Transform child in transform) {
				child.gameObject.SetActive (false);
			}
			yield return new WaitForSeconds (Random.Range(0, 0.2f));
			
			foreach (Transform child in transform) {
				child.gameObject.SetActive (true);
			}
			yield return new WaitForSeconds (Random.Range(0, 0.2f));
			
			foreach (Transform child in transform) {
				child.gameObject.SetActive (false);
			}
			yield return new WaitForSeconds (Random.Range(0, 0.2f));
			
			foreach (Transform child in transform) {
				child.gameObject.SetActive (true);
			}
			// A rest of 1 to 5 seconds with the lights on separates each burst of flicker.
			yield return new WaitForSeconds (Random.Range(1f, 5f));
		}
	}
}
