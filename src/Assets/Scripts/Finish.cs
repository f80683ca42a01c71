/*
 * Calls GameController.Finish when anything whose root object has the player tag enters this
 * trigger.
 */
using UnityEngine;

public class Finish : MonoBehaviour {
	
	void OnTriggerEnter (Collider other) {
		if (other.transform.root.CompareTag (Constants.PLAYER_TAG)) {
			FindObjectOfType<GameController>().Finish();
		}
	}
}
