/*
 * Drives the player car. Each physics step reads touch zones on Android, or the arrow, z, x and c
 * keys elsewhere, into the flags Rp, Lp, Sp, Bp and HBp. GameController's gameMode 2 to 5 can
 * override them with full throttle, and then Control, HandBrake and ReRolling turn the flags into
 * wheel torque, steering, rear friction and roll-over recovery. Each frame Update spins, steers
 * and grounds the wheel meshes, sets the engine pitch and checks the driving direction against the
 * Path waypoints. OnGUI draws the speedometer and a wrong-way label, while collision and trigger
 * callbacks spawn sparks and count laps.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
	
	//For wheel
	public WheelCollider WheelFL;
	public WheelCollider WheelFR;
	public WheelCollider WheelRL;
	public WheelCollider WheelRR;
	public Transform WheelFLTrans;
	public Transform WheelFRTrans;
	public Transform WheelRLTrans;
	public Transform WheelRRTrans;
	public Transform bodyUndeTr;
	public float lowestSteerAtSpeed = 50;
	public float lowSpeedSteerAngel = 10;
	public float highSpeedSteerAngel = 1;
	
	public float decelerationSpeed = 40;
	public float maxTorque = 30;
	public float currentSpeed;
	public float topSpeed = 150;
	public float maxReverseSpeed = 50;
	/// <summary>
	/// Set from HBp by HandBrake. Control runs before HandBrake in each step, so Control sees the
	/// value from the previous step.
	/// </summary>
	private bool braked = false;
	public float maxBrakeTorque = 50;
	//Use to set skidding
	private float mySidewayFriction;
	private float myForwardFriction;
	private float slipSidewayFriction;
	private float slipForwardFriction;
	
	//Engine sound
	public int[] gearRatio;
	
	
	//control checking
	private int sw;
	private int sh;
	private int Rp;
	private int Lp;
	/// <summary>
	/// Public so that Skidding can read the throttle state.
	/// </summary>
	public int Sp;
	private int Bp;
	private int HBp;

	//SpeedoGUI
	public Texture2D speedoMeterDial;
	public Texture2D speedoMeterPointer;
	//Crash
	public GameObject spark;
	public GameObject crashSound;
	//timerRollingset
	private float timerRolling;
	//Path
	public GameObject[] path;
	private float beforeDistance;
	public float currentDistance;
	private int beforePath;
	public int currentPath;
	public bool runJudg;
	private bool wrongWayON;
	private float wrongWayTimer;
	public int Laps;
	private bool goalBeforeStay;
	public GameObject GameControllerObj;
	//GUIStyle 
	public GUIStyle labelStyle1;
	
	void  Start (){
		sw = Screen.width;
		sh = Screen.height;
		// Font size scales with screen height using integer math: 55 at 480 px, 110 at 960 px.
		labelStyle1.fontSize = 55* sh/480;		
		
		// Overrides the center of mass in two separate writes, y first and then z, keeping the
		// computed x.
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = -1.03f;
		rigidbody.centerOfMass = centerOfMass;
		centerOfMass = rigidbody.centerOfMass;
		centerOfMass.z = 0.5f;
		rigidbody.centerOfMass = centerOfMass;
		
		// Must run before the first HandBrake, which restores the stiffness values stored here.
		SetValues ();
		
		// FixedUpdate reads this object every step and needs a GameController on its root.
		GameControllerObj = GameObject.Find("GameController");
	}
	
	void  SetValues (){
		myForwardFriction = WheelRR.forwardFriction.stiffness;
		mySidewayFriction = WheelRR.sidewaysFriction.stiffness;
		slipForwardFriction = 0.04f;
		slipSidewayFriction = 0.08f;
	}
	
	void  FixedUpdate (){
	
		//For input
		if(SystemInfo.operatingSystem.Contains ("Android")){
			Lp = 0;
			Rp = 0;
			Sp = 0;
			Bp = 0;
			HBp = 0;
			for (int i = 0; i < Input.touchCount; i ++) {
				if (Input.touchCount>0) if (Input.GetTouch(i).position.x < sw/6) if (Input.GetTouch(i).position.y < sh/4) Lp = 1;
				if (Input.touchCount>0) if (Input.GetTouch(i).position.x > sw/6) if (Input.GetTouch(i).position.x < sw*2/6) if (Input.GetTouch(i).position.y < sh/4) Rp = 1;
				if (Input.touchCount>0) if (Input.GetTouch(i).position.x > sw*5/6) if (Input.GetTouch(i).position.y < sh/4) Sp = 1;
				if (Input.touchCount>0) if (Input.GetTouch(i).position.x > sw*5/6) if (Input.GetTouch(i).position.y < sh*2/4) if (Input.GetTouch(i).position.y > sh/4) Bp = 1;
				if (Input.touchCount>0) if (Input.GetTouch(i).position.x > sw*4/6) if (Input.GetTouch(i).position.x < sw*5/6) if (Input.GetTouch(i).position.y < sh/4) HBp = 1;
			}
		} else {
			if (Input.GetKey ("right")) Rp = 1;else Rp = 0;
			if (Input.GetKey ("left")) Lp = 1;else Lp = 0;
			if (Input.GetKey ("z")) Sp = 1;else Sp = 0;
			if (Input.GetKey ("x")) Bp = 1;else Bp = 0;
			if (Input.GetKey ("c")) HBp = 1;else HBp = 0;
		}
		
		//AI強制入力
		switch (GameControllerObj.transform.root.GetComponent<GameController>().gameMode) {
			case 2:
			case 3:
			case 4:
			case 5:
				Lp = 0;
				Rp = 0;
				Sp = 1;
				Bp = 0;
				HBp = 0;
				break;
		}
		
		// Control runs before HandBrake, so a handbrake press zeroes motor torque in the same
		// step, but Control's braked check lags by one step.
		Control ();
		HandBrake ();
		ReRolling ();
	}
	
	void  Update (){
		// rpm/60 gives revolutions per second, and times 360 and deltaTime gives degrees this
		// frame. For example, 120 rpm at 0.02 s turns the mesh 14.4°.
		WheelFLTrans.Rotate(WheelFL.rpm/60*360*Time.deltaTime, 0, 0);
		WheelFRTrans.Rotate(WheelFR.rpm/60*360*Time.deltaTime, 0, 0);
		WheelRLTrans.Rotate(WheelRL.rpm/60*360*Time.deltaTime, 0, 0);
		WheelRRTrans.Rotate(WheelRR.rpm/60*360*Time.deltaTime, 0, 0);
		
		Vector3 angles = WheelFLTrans.localEulerAngles;
		angles.y = WheelFL.steerAngle-WheelFLTrans.localEulerAngles.z;
		WheelFLTrans.localEulerAngles = angles;
		angles = WheelFRTrans.localEulerAngles;
		angles.y = WheelFR.steerAngle-WheelFRTrans.localEulerAngles.z;
		WheelFRTrans.localEulerAngles = angles;
		WheelPosition ();
		
		EngineSound();

		
		RunJudging();
	}
	
	void  Control (){
		//Speed
		currentSpeed = 2*22f/7*WheelRL.radius*WheelRL.rpm*60/1000; currentSpeed = Mathf.Round(currentSpeed);
		
		// Drive torque applies only inside (-maxReverseSpeed, topSpeed) with the handbrake off
		// last step. If Sp and Bp are both held, Bp wins because it is written second.
		if (currentSpeed < topSpeed & currentSpeed > -maxReverseSpeed & !braked) {
			if(Sp == 1){
				WheelRL.motorTorque = maxTorque;
				WheelRR.motorTorque = maxTorque;
			}
			if(Bp == 1){
				WheelRL.motorTorque = -maxTorque;
				WheelRR.motorTorque = -maxTorque;
			}
		} else {
			WheelRL.motorTorque = 0;
			WheelRR.motorTorque = 0; 
		}
		
		// With no pedal held, the drive is cut and a light brake slows the car.
		if (Sp == 0 & Bp == 0) {
			WheelRL.motorTorque = 0;
			WheelRR.motorTorque = 0;
			WheelRL.brakeTorque = decelerationSpeed;
			WheelRR.brakeTorque = decelerationSpeed;
		} else {
			WheelRL.brakeTorque = 0;
			WheelRR.brakeTorque = 0; 
		}
		
		
		//steer angle
		var speedFactor = rigidbody.velocity.magnitude / lowestSteerAtSpeed;
		float steerInput = Mathf.Lerp(lowSpeedSteerAngel, highSpeedSteerAngel, speedFactor);
		
		// Right wins when both directions are pressed.
		if (Rp == 1) steerInput *= 1; else if (Lp == 1) steerInput *= -1; else steerInput = 0;
		
		WheelFL.steerAngle = steerInput;
		WheelFR.steerAngle = steerInput;
		
	}
	
	void  WheelPosition (){
	
		RaycastHit hit;
		Vector3 pos;
		// Each wheel mesh sits one radius above the raycast hit. If the ray, radius plus
		// suspension long, hits nothing, the mesh sits at full suspension extension.
		if (Physics.Raycast(WheelFL.transform.position, -WheelFL.transform.up, out hit, WheelFL.radius + WheelFL.suspensionDistance))
			pos = hit.point + WheelFL.transform.up * WheelFL.radius;
		else 
		    pos = WheelFL.transform.position - WheelFL.transform.up*WheelFL.suspensionDistance;
		WheelFLTrans.transform.position = pos;
		if (Physics.Raycast(WheelFR.transform.position, -WheelFR.transform.up, out hit, WheelFR.radius + WheelFR.suspensionDistance))
			pos = hit.point + WheelFR.transform.up * WheelFR.radius;
		else 
		    pos = WheelFR.transform.position - WheelFR.transform.up*WheelFR.suspensionDistance;
		WheelFRTrans.transform.position = pos;
		if (Physics.Raycast(WheelRL.transform.position, -WheelRL.transform.up, out hit, WheelRL.radius + WheelRL.suspensionDistance))
			pos = hit.point + WheelRL.transform.up * WheelRL.radius;
		else 
		    pos = WheelRL.transform.position - WheelRL.transform.up*WheelRL.suspensionDistance;
		WheelRLTrans.transform.position = pos;
		if (Physics.Raycast(WheelRR.transform.position, -WheelRR.transform.up, out hit, WheelRR.radius + WheelRR.suspensionDistance))
			pos = hit.point + WheelRR.transform.up * WheelRR.radius;
		else 
		    pos = WheelRR.transform.position - WheelRR.transform.up*WheelRR.suspensionDistance;
		WheelRRTrans.transform.position = pos;
		// bodyUndeTr takes the last computed position, which is the rear-right wheel's.
		bodyUndeTr.transform.position = pos;
	}
	
	void  HandBrake (){
		if (HBp == 1) braked = true; else braked = false;
		
		if (braked == true) {
			WheelFL.brakeTorque = maxBrakeTorque;
			WheelFR.brakeTorque = maxBrakeTorque;
			WheelRL.motorTorque = 0;
			WheelRR.motorTorque = 0;
			
			// Above 1 unit/s the rear wheels get the low slip stiffness (0.04 forward, 0.08
			// sideways); at or below it the stiffness is set to 1.
			if (rigidbody.velocity.magnitude > 1) {
				SetSlip (slipForwardFriction,slipSidewayFriction);
			} else {
				SetSlip (1,1);
			}
		} else {
			WheelFL.brakeTorque = 0;
			WheelFR.brakeTorque = 0;
			SetSlip (myForwardFriction,mySidewayFriction);
		}
	}
	
	void  SetSlip( float currentForwardFriction, float currentSidewayFriction) {
		// WheelFrictionCurve is a struct, so each curve is copied, edited and assigned back. Only
		// the rear wheels change.
		WheelFrictionCurve friction = WheelRR.forwardFriction;
		friction.stiffness = currentForwardFriction;
		WheelRR.forwardFriction = friction;
		friction = WheelRL.forwardFriction;
		friction.stiffness = currentForwardFriction;
		WheelRL.forwardFriction = friction;
		friction = WheelRR.sidewaysFriction;
		friction.stiffness = currentSidewayFriction;
		WheelRR.sidewaysFriction = friction;
		friction = WheelRL.sidewaysFriction;
		friction.stiffness = currentSidewayFriction;
		WheelRL.sidewaysFriction = friction;
	}
	
	/// <summary>
	/// Pitch runs from 1 to 2 across each gear band, forward or in reverse: with {20, 40, 60} and
	/// speed 30 it is 1.5. Expects ascending entries; past the last one the car stays in the top
	/// gear and the pitch rises above 2. With no entries the pitch is left as it is.
	/// </summary>
	void  EngineSound(){
	
		if (gearRatio.Length == 0) return;
		int i = 0;
		for (i = 0; i < gearRatio.Length - 1; i ++) if (gearRatio[i] > Mathf.Abs(currentSpeed)) break;
		float gearMin = 0;
		float gearMax = 0;
		
		if (i == 0) gearMin = 0; else gearMin = gearRatio[i-1];
		
		gearMax = gearRatio[i];
		
		float enginePitch = (Mathf.Abs(currentSpeed) - gearMin) / (gearMax - gearMin) + 1;
		GetComponent<AudioSource>().pitch = enginePitch;
	}
	
	void  OnGUI (){
		
		// The label shows only while wrongWayON is set and speed is above 2 km/h.
		if (wrongWayON == true) if (!(currentSpeed <= 2)) GUI.Label(new Rect((sw*1)/2, (sh*1)/2, 0, 0), "Wrong Way", labelStyle1);
		
		//スピードメーター
		GUI.DrawTexture(new Rect (0, 0, Screen.width/5, Screen.width/10), speedoMeterDial);
		// The pointer covers 0–240 km/h over a half turn, so 120 km/h rotates it 90°. Reverse
		// speeds use their magnitude, and Lerp caps the angle at 180°.
		float meterFraction = currentSpeed / 240; //最大値は240km/h
		float meterAngle;
		if (!(currentSpeed < 0)) meterAngle = Mathf.Lerp(0, 180, meterFraction); else meterAngle = Mathf.Lerp(0, 180, -meterFraction);
		// RotateAroundPivot affects all later GUI drawing in this call, so the pointer must be
		// drawn after the dial.
		GUIUtility.RotateAroundPivot(meterAngle,new Vector2(Screen.width/10,Screen.width/10));
		GUI.DrawTexture(new Rect (0, 0, Screen.width/5, Screen.width/5), speedoMeterPointer);
	   
	}
	
	void  OnCollisionEnter (Collision other) {
		//check
		if (other.transform.tag != "jimen") if (other.transform.tag != "Terrain") if (!(other.transform == transform)) if (other.contacts.Length != 0) {
			for (int i = 0; i < other.contacts.Length; i ++) {
				Instantiate (spark, other.contacts[i].point, Quaternion.identity);
				Instantiate (crashSound, other.contacts[i].point, Quaternion.identity);
			}	
		}
		
		// The same tags freeze vertical position until any OnCollisionExit clears all constraints.
		if (other.transform.tag != "jimen") if (other.transform.tag != "Terrain") rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
	}
	
	void  OnCollisionExit (Collision other) {
		rigidbody.constraints = RigidbodyConstraints.None;
	}
	
	void  ReRolling () {
		bool rolling = false;
		// Euler angles run 0–360, so a tilt means z between 15° and 345° or x between 30° and
		// 330°. After more than 5 s of continuous tilt, roll and pitch are zeroed and yaw is kept.
		if (transform.localEulerAngles.z > 15 && transform.localEulerAngles.z < 345 || transform.localEulerAngles.x > 30 && transform.localEulerAngles.x < 330) rolling = true; else rolling = false;
		
		if (rolling == true) timerRolling += Time.deltaTime; else timerRolling = 0;
		
		if (timerRolling > 5) {
			Vector3 angles = transform.localEulerAngles;
			angles.z = 0;
			transform.localEulerAngles = angles;
			angles = transform.localEulerAngles;
			angles.x = 0;
			transform.localEulerAngles = angles;
		}
	}
	
	void RunJudging () {
		if (path.Length == 0) path = GameObject.FindGameObjectWithTag("Path").transform.root.GetComponent<Path>().paths;
		// Any waypoint farther than 1000 is never chosen, so if none is closer, index 0 remains.
		float distanceMini = 1000;
		int numberPath = 0;
		for (int i = 0; i < path.Length; i ++) {
			float distance = Vector3.Distance(path[i].transform.position, transform.position);
			//result
			if (distance < distanceMini) {
				distanceMini = distance;
				numberPath = i;
	
			}
		
		}
		// The target is the waypoint after the nearest one, wrapping after the last. With 5
		// waypoints and index 4 nearest, the target is 0.
		if (numberPath == path.Length - 1) currentPath = 0; else currentPath = numberPath + 1;
		//条件確認
		if (currentPath == beforePath) {
			currentDistance = Vector3.Distance(path[currentPath].transform.position, transform.position);
			if (beforeDistance < currentDistance) {
				runJudg = false; 
			} else if (beforeDistance > currentDistance) runJudg = true;
		}
		
		beforeDistance = currentDistance;
		beforePath = currentPath;
		
		// The wrong-way state must last longer than 0.3 s before the label turns on.
		if (!runJudg) wrongWayTimer += Time.deltaTime; else wrongWayTimer = 0;
		
		if (wrongWayTimer > 0.3f) wrongWayON = true; else wrongWayON = false;
	}
	
	void  OnTriggerStay (Collider other) {
		if (other.gameObject.name == "goalBefore") goalBeforeStay = true;
	}
	
	void  OnTriggerExit (Collider other) {
		if (other.gameObject.name == "goalBefore") goalBeforeStay = false;
		// Entering goalAfter inside goalBefore adds a lap, and leaving goalAfter while still
		// inside goalBefore removes one. A pass that leaves goalBefore before goalAfter gains 1,
		// while entering goalAfter first and then goalBefore loses 1.
		if (other.gameObject.name == "goalAfter") if (goalBeforeStay == true) Laps -= 1;
	}
	
	void  OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "goalAfter") if (goalBeforeStay == true) Laps += 1;
	}
}
