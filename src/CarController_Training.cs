/*
 * Drives a four-wheel car and draws a speedometer. On Android the input comes from touch zones;
 * elsewhere it comes from the arrow, z, x and c keys. Each FixedUpdate rebuilds the flags Rp, Lp,
 * Sp, Bp and HBp from input. Control then turns them into rear motor torque, a coasting brake and
 * front steering, HandBrake overrides that with front braking and low rear grip, and ReRolling
 * rights a car left tipped over. Update moves and turns the wheel meshes and sets the engine pitch
 * from the currentSpeed that Control computes.
 */
using UnityEngine;

[System.Serializable]
public class CarController_Training : MonoBehaviour {
private int sw;
private int sh;
private int Rp;
private int Lp;
public int Sp;
private int Bp;
private int HBp;

public WheelCollider WheelFL;
public WheelCollider WheelFR;
public WheelCollider WheelRL;
public WheelCollider WheelRR;
public Transform WheelFLTrans;
public Transform WheelFRTrans;
public Transform WheelRLTrans;
public Transform WheelRRTrans;

public Transform bodyUndeTr;

public float lowestSteerAtSpeed=50;
public float lowSpeedSteerAngel=10;
public float highSpeedSteerAngel=1;
public float decelerationSpeed=40;
public float maxTorque=30.0f;
public float currentSpeed;
public float topSpeed=150;
public float maxReverseSpeed=50;
private bool braked;
public float maxBrakeTorque=50;

private float mySidewayFriction;
private float myForwardFriction;
private float slipSidewayFriction;
private float slipForwardFriction;

public int[] gearRatio ;

public Texture2D speedoMeterDial ;
public Texture2D speedoMeterPointer ;

public GameObject spark ;
public GameObject crashSound;
private float timerRolling;

public GUIStyle labelStyle1;
public GUIStyle labelStyle2;

	
	public void  Start (){
	sw=Screen.width;
	sh=Screen.height;
		// Font sizes scale against a 480-pixel height in integer math: with sh 1080, 55*1080/480
		// gives 123, and the fraction is dropped.
		labelStyle1.fontSize=55*sh/480;
		labelStyle2.fontSize=28*sh/480;	
	//this is used to centerizing the car (change the physics)
	Vector3 centerOfMass=rigidbody.centerOfMass;
	// The centre of mass is lowered to y -1.03 and moved to z 0.5. Each axis is written back on
	// its own because centerOfMass returns a Vector3 copy.
	centerOfMass.y=-1.03f;
	rigidbody.centerOfMass=centerOfMass;
	centerOfMass=rigidbody.centerOfMass;
	centerOfMass.z=0.5f;
	rigidbody.centerOfMass=centerOfMass;
	//this function creates the values for sidewayFriction and forwardFriction
	SetValues();
	}
	
	public void  SetValues (){
	
	// The rear-right wheel's stiffness is kept as the grip HandBrake restores to both rear wheels
	// on release. Start runs this before the first FixedUpdate, so the baseline exists before any
	// release.
	myForwardFriction=WheelRR.forwardFriction.stiffness;
	mySidewayFriction=WheelRR.sidewaysFriction.stiffness;
	
	slipForwardFriction=0.04f;
	slipSidewayFriction=0.08f;
	
	}
	
	public void  FixedUpdate (){
	
	if(SystemInfo.operatingSystem.Contains("Android"))//islive android
	{
	
	//sample 1
	Lp=0;
	// Flags are cleared every step and then set by any touch in their zone. Several fingers can
	// hold several controls at once, and lifting a finger releases its control on the next step.
	Rp=0;
	Sp=0;
	Bp=0;
	HBp=0;
	for (var x = 0; x < Input.touchCount; x++) {
	    if(Input.touchCount>0){
	       // Touch positions count from the bottom-left, and the divisions are integer. With sw
	       // 1280 and sh 1080: left is x below 213 and y below 270, right is x 213 to 426,
	       // accelerate is x above 1066, reverse is that column at y 270 to 540, and hand brake is
	       // x 853 to 1066. A touch exactly on a boundary sets nothing.
	       if(Input.GetTouch(x).position.x<sw*1/6
	       && Input.GetTouch(x).position.y<sh*1/4)   {
	       	Lp=1;
	       }
	    }
	    if(Input.touchCount>0){
	       if(Input.GetTouch(x).position.x>sw*1/6
	       && Input.GetTouch(x).position.x<sw*2/6
	       && Input.GetTouch(x).position.y<sh*1/4) {
	       	Rp=1;
	       }
	    }
	    if(Input.touchCount>0){
	       if(Input.GetTouch(x).position.x>sw*5/6
	       && Input.GetTouch(x).position.y<sh*1/4)
	       	{
	       	Sp=1;
	       }
	    }
	    if(Input.touchCount>0){
	       if(Input.GetTouch(x).position.x>sw*5/6
	       && Input.GetTouch(x).position.y<sh*2/4
	       && Input.GetTouch(x).position.y>sh*1/4)
	       	{
	       	Bp=1;
	       }
	    }
	    if(Input.touchCount>0){
	       if(Input.GetTouch(x).position.x>sw*4/6
	       && Input.GetTouch(x).position.x<sw*5/6
	       && Input.GetTouch(x).position.y<sh*1/4)
	       	{
	       	HBp=1;
	       }
	    }
	}//for1
	
	
	//end sample1
	}else{
	
	// On the keyboard path each flag simply mirrors whether its key is held this step.
	if(Input.GetKey("right"))
	{
	Rp=1;
	}else{
	Rp=0;
	}
	
	if(Input.GetKey("left"))
	{
	Lp=1;
	}else{
	Lp=0;
	}
	
	if(Input.GetKey("z"))
	{
	Sp=1;
	}else{
	Sp=0;
	}

	if(Input.GetKey("x"))
	{
	Bp=1;
	}else{
	Bp=0;
	}
	
	if(Input.GetKey("c"))
	{
	HBp=1;
	}else{
	HBp=0;
	}
	
	}//end whichPF
	
	//function calling...
	
	Control();
	// HandBrake runs after Control, so its zeroed rear torque wins. The braked value set there is
	// what Control reads on the following step.
	HandBrake();
    ReRolling();
    
    }
	public void  Update (){
	//wheel moves
	//this is for wheel movement
	 WheelFLTrans.Rotate(WheelFL.rpm/60*360*Time.deltaTime,0,0); 
	 WheelFRTrans.Rotate(WheelFR.rpm/60*360*Time.deltaTime,0,0);
	 WheelRLTrans.Rotate(WheelRL.rpm/60*360*Time.deltaTime,0,0); 
	 WheelRRTrans.Rotate(WheelRR.rpm/60*360*Time.deltaTime,0,0);
	
	//wheel countrost
	//this part is optional and is used to make the front wheels rotate
	 var steerAngleF0=WheelFL.steerAngle-WheelFLTrans.localEulerAngles.z;
	 // The mesh's yaw is the collider's steer angle minus its current z roll. The whole angle set
	 // is written back because localEulerAngles returns a copy.
	 Vector3 wheelAngleF0=WheelFLTrans.localEulerAngles;
	 wheelAngleF0.y =steerAngleF0; 
	 WheelFLTrans.localEulerAngles=wheelAngleF0;
	 var steerAngleF1=WheelFR.steerAngle-WheelFRTrans.localEulerAngles.z;
	 Vector3 wheelAngleF1=WheelFRTrans.localEulerAngles;
	 wheelAngleF1.y =steerAngleF1; 
	 WheelFRTrans.localEulerAngles=wheelAngleF1;
	
	//wheel posit
	//this function is used for wheel positioning, 
	//this is used to ovecome the problem when the wheels are not above the terrain or floor
	WheelPosition(); 
    
    EngineSound();
	}
	
	public void  Control (){
	
	// Circumference times rpm times 60, over 1000, with 22/7 for pi. Radius 0.5 at 500 rpm gives
	// 3.14 per turn and 94286 per hour, so 94 after rounding. Only the rear-left wheel is read.
	currentSpeed=2*22f/7*WheelRL.radius*WheelRL.rpm*60/1000;
	currentSpeed=Mathf.Round(currentSpeed);
	
	//controling the car
	if(topSpeed>currentSpeed && 
	currentSpeed >-maxReverseSpeed && 
	braked==false)      
	{
	
	// Torque applies only inside both speed limits and while the previous step's hand brake is
	// off. If Sp and Bp are both set, reverse wins because it is written last; outside the limits
	// the torque is zero and the car coasts.
	if(Sp==1)
	{
	WheelRL.motorTorque=maxTorque;
	WheelRR.motorTorque=maxTorque; 
	}//upper
	if(Bp==1) //key  
	{
	WheelRL.motorTorque=-maxTorque;
	WheelRR.motorTorque=-maxTorque;
	}//lower
	}else{
	WheelRL.motorTorque=0;
	WheelRR.motorTorque=0;
	
	}//outer 
	
	//breaking 
	if(Sp==0 && Bp==0) 
	{
	WheelRL.motorTorque=0;
	WheelRR.motorTorque=0;
	// With neither pedal held, the rear wheels get decelerationSpeed as brake torque, which slows
	// a coasting car.
	WheelRL.brakeTorque=decelerationSpeed;
	WheelRR.brakeTorque=decelerationSpeed;
	}else{
	WheelRL.brakeTorque=0;
	WheelRR.brakeTorque=0;
	
	} 
	
	//steering 
	var speedFactor =rigidbody.velocity.magnitude/lowestSteerAtSpeed; //share of lowestSteerAtSpeed
	// Lerp clamps the factor to 0..1, so the angle narrows from lowSpeedSteerAngel at rest to
	// highSpeedSteerAngel at lowestSteerAtSpeed and above. With the defaults at 25 units per
	// second, the factor is 0.5 and the angle is 5.5 degrees.
	var steerAngle=Mathf.Lerp(lowSpeedSteerAngel,highSpeedSteerAngel,speedFactor); //steer angel
	
	// Right takes priority over left; with neither held, the front wheels return straight.
	if( Rp==1){ 
	steerAngle*=1;
	}else if(Lp==1){
	steerAngle*=-1; 
	}else{
	steerAngle=0;
	} 
	WheelFL.steerAngle=steerAngle;
	WheelFR.steerAngle=steerAngle;
	}//FUNC
	
	
	public void  WheelPosition (){ 
	RaycastHit Hit;   
	Vector3 wheelPos;   
	// The ray reaches one radius plus the suspension travel below each collider. On a hit the mesh
	// sits one radius above the contact point; otherwise it hangs at full extension.
	if(Physics.Raycast(WheelFL.transform.position, -WheelFL.transform.up, out Hit, WheelFL.radius+WheelFL.suspensionDistance))
	 wheelPos=Hit.point+WheelFL.transform.up*WheelFL.radius;  
	else
	 wheelPos=WheelFL.transform.position-WheelFL.transform.up*WheelFL.suspensionDistance; 
	 WheelFLTrans.transform.position=wheelPos; 
		
	if(Physics.Raycast(WheelFR.transform.position, -WheelFR.transform.up, out Hit, WheelFR.radius+WheelFR.suspensionDistance))
	 wheelPos=Hit.point+WheelFR.transform.up*WheelFR.radius;  
	else
	 wheelPos=WheelFR.transform.position-WheelFR.transform.up*WheelFR.suspensionDistance; 
	 WheelFRTrans.transform.position=wheelPos; 
	
	if(Physics.Raycast(WheelRL.transform.position, -WheelRL.transform.up, out Hit, WheelRL.radius+WheelRL.suspensionDistance))
	wheelPos=Hit.point+WheelRL.transform.up*WheelRL.radius;  
	else
	 wheelPos=WheelRL.transform.position-WheelRL.transform.up*WheelRL.suspensionDistance; 
	 WheelRLTrans.transform.position=wheelPos; 
	
	if(Physics.Raycast(WheelRR.transform.position, -WheelRR.transform.up, out Hit, WheelRR.radius+WheelRR.suspensionDistance))
	 wheelPos=Hit.point+WheelRR.transform.up*WheelRR.radius;  
	else
	 wheelPos=WheelRR.transform.position-WheelRR.transform.up*WheelRR.suspensionDistance; 
	 WheelRRTrans.transform.position=wheelPos; 
	 
	 
	 // bodyUndeTr takes the last computed position, which is the rear-right wheel's.
	 bodyUndeTr.transform.position=wheelPos; 
	 
	}
	
	public void  HandBrake (){
	 
	
	// The hand brake is held only while HBp is set in the same step.
	if(HBp==1){braked = true ;}else{braked = false ;}
	
	if(  braked == true  ){
	WheelFL.brakeTorque=maxBrakeTorque; 
	WheelFR.brakeTorque=maxBrakeTorque; 
	WheelRL.motorTorque=0;  
	WheelRR.motorTorque=0;   
	
	// Above 1 unit per second, rear grip drops to the slip values; slower than that, both
	// stiffnesses are set to 1.0.
	if(rigidbody.velocity.magnitude>1){
	SetSlip(slipForwardFriction,slipSidewayFriction);//slip
	}else{
	SetSlip(1.0f,1.0f);//slip
	}
	
	}else{
	WheelFL.brakeTorque=0; 
	WheelFR.brakeTorque=0; 
	SetSlip(myForwardFriction,mySidewayFriction);
	
	} 
	
	}
	
	public void  SetSlip (float currentForwardFriction ,float currentSidewayFriction ){ 
    // WheelFrictionCurve is a struct, so each curve is copied, changed and assigned back; changing
    // only the copy would leave the wheel as it was. Only the rear wheels are touched.
    WheelFrictionCurve frictionRR=WheelRR.forwardFriction;
    frictionRR.stiffness = currentForwardFriction;
    WheelRR.forwardFriction=frictionRR;
    WheelFrictionCurve frictionRL=WheelRL.forwardFriction;
    frictionRL.stiffness =currentForwardFriction;
    WheelRL.forwardFriction=frictionRL;
    frictionRR=WheelRR.sidewaysFriction;
    frictionRR.stiffness =currentSidewayFriction;
    WheelRR.sidewaysFriction=frictionRR;
    frictionRL=WheelRL.sidewaysFriction;
    frictionRL.stiffness =currentSidewayFriction; 
    WheelRL.sidewaysFriction=frictionRL;
	
	}
	
	/// <summary>
	/// gearRatio holds ascending speed thresholds, and the gear is the first threshold above the
	/// current speed, forward or in reverse; past the last one the car stays in the top gear.
	/// Pitch runs from 1 to 2 within a gear. For {20,50,90} at speed 35: (35-20)/(50-20)+1 gives
	/// 1.5. With no thresholds the pitch is left as it is.
	/// </summary>
	public void  EngineSound (){
	var gearLength= gearRatio.Length;
	if(gearLength==0) return;
	int i;
	// The loop stops one short of the end, so i never passes the last index, even at speeds beyond
	// every threshold.
	for(i=0;i<gearLength-1;i++){
	    if(gearRatio[i]>Mathf.Abs(currentSpeed))//determines which gear we are at
	    {
	    	break;
    	}
    }
    
    float gearBase=0;
    float top=0;
    if(i==0){gearBase=0; }else{  gearBase=gearRatio[i-1];}//b
    top=gearRatio[i];
    
    var enginePitch= (Mathf.Abs(currentSpeed)-gearBase)/  (top-gearBase)+1; //cal
    audio.pitch=enginePitch ;//sound
    
	}
	
//speed meter draw
 
	public void  OnGUI (){ 
	 // Sizes use integer division of the screen width: at 1280 the dial is 256 by 128 at the
	 // top-left.
	 GUI.DrawTexture(new Rect (0,0,Screen.width/5 ,Screen.width/10 ),speedoMeterDial);//meter backareound
	 // At speed 120 this gives 0.5, turning the pointer 90 degrees. Lerp clamps, so speeds above
	 // 240 hold the pointer at 180.
	 float meterFraction= Mathf.Abs( currentSpeed/240 );//determines how far till empty meeter (240 is full)
	 
	 
  
	 
	 
	 float meterAngle;
	 if(currentSpeed>=0){
	 meterAngle=Mathf.Lerp(0,180,meterFraction);
	 }else{
	 meterAngle=Mathf.Lerp(0,180,-meterFraction);
	 } 
	 
	 
	 // The pivot is the bottom-centre of the dial. The rotation changes GUI.matrix for the pointer
	 // drawn after it.
	 GUIUtility.RotateAroundPivot( meterAngle,new Vector2(Screen.width/10,Screen.width/10));//rotates meter pointer
	 GUI.DrawTexture(new Rect (0,0,Screen.width/5 ,Screen.width/5),speedoMeterPointer);//displays the arrow .
	 
	 	
	 
	}
	
	
	public void  OnCollisionEnter ( Collision other ){
	// Effects skip surfaces tagged jimen or Terrain and the car itself, and spawn one spark and
	// one crash sound per contact point.
	if(other.transform.tag!="jimen"&& other.transform.tag!="Terrain" && other.transform!=transform 
	&& other.contacts.Length!=0 ){
	
	 for( var x = 0; x < other.contacts.Length; x++){
	   Instantiate(spark, other.contacts[x].point, Quaternion.identity);//<-お好きなエフェクトでどうぞ
	   Instantiate(crashSound, other.contacts[x].point, Quaternion.identity);
     }
	 
	 }
	 if(other.transform.tag!="jimen"&&other.transform.tag!="Terrain")
	 {
	 // This uses the same tag test without the self check, so hitting anything else freezes Y
	 // position until OnCollisionExit.
	 rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
	 }
	 
	}
	public void  OnCollisionExit ( Collision other  ){  
	// Any collision ending, ground included, clears every constraint, not only the Y freeze.
	rigidbody.constraints = RigidbodyConstraints.None; 
	}
	
	//wheel problem free
	public void  ReRolling (){
	
	var Tenpuku=false;
	
	// Euler angles read 0..360, so more than 15 degrees either way on z, or more than 30 on x,
	// counts: z 20 or 340 sets Tenpuku, z 350 does not.
	if(15 < transform.localEulerAngles.z && transform.localEulerAngles.z < 345)
	{Tenpuku=true;}
	
	if(30 < transform.localEulerAngles.x && transform.localEulerAngles.x < 330)
	{Tenpuku=true;}
	
	
	// Inside FixedUpdate, Time.deltaTime gives the fixed step, so the timer counts seconds of
	// unbroken tilt. Any upright step resets it.
	if(Tenpuku==true){timerRolling+=Time.deltaTime;}else{timerRolling=0;}
	
	// After more than 5 seconds, roll and pitch are zeroed and the heading is kept. The next step
	// sees the car upright and clears the timer.
	if(timerRolling>5)
	{
	Vector3 carAngles=transform.localEulerAngles;
	carAngles.z=0; 
	transform.localEulerAngles=carAngles;
	carAngles=transform.localEulerAngles;
	carAngles.x=0; 
	transform.localEulerAngles=carAngles;
	
	}
	
	
	}

}
