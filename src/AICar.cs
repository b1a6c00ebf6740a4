using UnityEngine;

/// <summary>
/// Rival car. Each physics step it reads its speed, steers toward its target waypoint and drives
/// the rear wheels within topSpeed, and it tracks its progress and laps against the waypoints as
/// CarController does, so that GoalSector can rank it against the player.
/// </summary>
public class AICar : MonoBehaviour {
	
	//For wheel
	public WheelCollider wheelFL;
	public WheelCollider wheelFR;
	public WheelCollider wheelRL;
	public WheelCollider wheelRR;
	public float maxSteerAngle = 10;
	
	public float maxTorque = 30;
	public float currentSpeed;
	public float topSpeed = 150;
	//Set by BreakingSector
	public bool inSector;
	public bool isBreaking;
	//Path
	public GameObject[] path;
	public float currentDistance;
	private int beforePath;
	public int currentPath;
	public int Laps;
	private bool goalBeforeStay;
	
	void  FixedUpdate (){
		//Speed
		currentSpeed = 2*22f/7*wheelRL.radius*wheelRL.rpm*60/1000; currentSpeed = Mathf.Round(currentSpeed);
		
		RunJudging ();
		Steer ();
		
		// Inside a braking zone BreakingSector's torques stand.
		if (!inSector) {
			if (currentSpeed < topSpeed) {
				wheelRL.motorTorque = maxTorque;
				wheelRR.motorTorque = maxTorque;
			} else {
				wheelRL.motorTorque = 0;
				wheelRR.motorTorque = 0;
			}
		}
	}
	
	void  Steer (){
		// The farther the target lies to the side, the harder the front wheels turn toward it.
		Vector3 target = transform.InverseTransformPoint(path[currentPath].transform.position);
		float steerInput = maxSteerAngle * target.x / target.magnitude;
		
		wheelFL.steerAngle = steerInput;
		wheelFR.steerAngle = steerInput;
	}
	
	void RunJudging () {
		if (path.Length == 0) path = GameObject.FindGameObjectWithTag("Path").transform.root.GetComponent<Path>().paths;
		// The nearest waypoint within 1000 units, else waypoint 0.
		float distanceMini = 1000;
		int numberPath = 0;
		for (int i = 0; i < path.Length; i ++) {
			float distance = Vector3.Distance(path[i].transform.position, transform.position);
			if (distance < distanceMini) {
				distanceMini = distance;
				numberPath = i;
			}
		}
		// The target is the waypoint after the nearest, wrapping from the last to the first.
		if (numberPath == path.Length - 1) currentPath = 0; else currentPath = numberPath + 1;
		if (currentPath == beforePath) currentDistance = Vector3.Distance(path[currentPath].transform.position, transform.position);
		beforePath = currentPath;
	}
	
	void  OnTriggerStay (Collider other) {
		if (other.gameObject.name == "goalBefore") goalBeforeStay = true;
	}
	
	void  OnTriggerExit (Collider other) {
		if (other.gameObject.name == "goalBefore") goalBeforeStay = false;
		// Leaving goalAfter while still inside goalBefore, as when crossing backwards, takes a
		// lap off.
		if (other.gameObject.name == "goalAfter") if (goalBeforeStay == true) Laps -= 1;
	}
	
	void  OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "goalAfter") if (goalBeforeStay == true) Laps += 1;
	}
}
