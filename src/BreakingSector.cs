/*
 * Trigger zone that slows AI-tagged cars. While a car whose root carries an AICar stays inside at
 * or above minCarSpeed, its rear drive torque is cut and its rear brakes are set to
 * maxBreakTorque. Below that speed the rear brakes are released. Leaving the zone clears the flags
 * and the brake torque.
 */
using UnityEngine;

public class BreakingSector : MonoBehaviour {
	public float maxBreakTorque;
	public float minCarSpeed;

	void  OnTriggerStay (Collider other) {
		if(other.tag == "AI"){
			float tmpCarSpeed = other.transform.root.GetComponent<AICar>().currentSpeed;
			if(tmpCarSpeed >= minCarSpeed){
				other.transform.root.GetComponent<AICar>().inSector = true;
				other.transform.root.GetComponent<AICar>().wheelRL.motorTorque = 0;
				other.transform.root.GetComponent<AICar>().wheelRR.motorTorque = 0;
				other.transform.root.GetComponent<AICar>().wheelRL.brakeTorque = maxBreakTorque;
				other.transform.root.GetComponent<AICar>().wheelRR.brakeTorque = maxBreakTorque;
			}else{
				other.transform.root.GetComponent<AICar>().inSector = false;
				other.transform.root.GetComponent<AICar>().wheelRL.brakeTorque = 0;
				other.transform.root.GetComponent<AICar>().wheelRR.brakeTorque = 0;
			}
			// isBreaking is set in both speed branches, so only OnTriggerExit sets it back to
			// false.
			other.transform.root.GetComponent<AICar>().isBreaking = true;
		}
	}
	void  OnTriggerExit (Collider other) {
		if(other.tag == "AI"){
			other.transform.root.GetComponent<AICar>().inSector = false;
			other.transform.root.GetComponent<AICar>().wheelRL.brakeTorque = 0;
			other.transform.root.GetComponent<AICar>().wheelRR.brakeTorque = 0;
			other.transform.root.GetComponent<AICar>().isBreaking = false;
		}
	}
}
