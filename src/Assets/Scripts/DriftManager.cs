/*
 * Each frame, adds to a drift score while the tagged player car slides at an angle inside the
 * configured window and moves faster than the minimum speed. Each frame's addition is the angle
 * times the speed times the frame time.
 */
using UnityEngine;

public class DriftManager : MonoBehaviour {

	public float trackDriftScore;
	public float minDriftAngle = 10f;
	public float maxDriftAngle = 90f;
	public float minDriftSpeed = 1f;

	// Update is called once per frame
	void Update () {
		GameObject car = GameObject.FindGameObjectWithTag (Constants.PLAYER_TAG);
		if (car == null) {
			return;
		}
		Vector3 velocity = car.GetComponent<Rigidbody> ().velocity;
		float angle = Vector3.Angle (car.transform.forward, velocity);
		if (angle > minDriftAngle && angle < maxDriftAngle && velocity.magnitude > minDriftSpeed) {
			// For example, a 30° slide at speed 20 held for one second adds 30·20·1 = 600.
			trackDriftScore += angle * velocity.magnitude * Time.deltaTime;
		}
	}
}
