/*
 * Shakes the car body up and down with a sine wave of amplitude 0.02 around a fixed local height.
 */
using UnityEngine;

public class CarBodyVibrate : MonoBehaviour {
	// Use this for initialization
	void  Start (){
	}

	
	void  FixedUpdate (){
		Vector3 localPos = transform.localPosition;
		localPos.y = 0.8653848f + (Mathf.Sin(Time.time*30)*0.02f);
		transform.localPosition = localPos;
	}
}
