/*
 * Per-wheel skid effects. Each frame the wheel's ground hit decides whether to show SkidObj, play
 * its audio and emit smoke from a point placed smokeDepth below the wheel at Start.
 */
using UnityEngine;

public class Skidding : MonoBehaviour {
	
	private float currentFrictionValue;
	
	
	public float skidAt = 1.5f;
	private bool skidON = false;
	
	//SkidPula
	public GameObject SkidObj;
	//Smoke
	public GameObject skidSmoke;
	public float smokeDepth = 0.4f;
	//Rearwheel judg
	public bool rearWheel;
	public GameObject CarObj;
	private bool audioIN;
	
	void Start () {
		skidSmoke.transform.position = (transform.position);
		Vector3 smokePos = skidSmoke.transform.position;
		smokePos.y = skidSmoke.transform.position.y - smokeDepth;
		skidSmoke.transform.position = smokePos;
		SkidObj.renderer.enabled = false;
		if (SkidObj.GetComponent<AudioSource>().enabled == true) audioIN = true; else audioIN = false;
	}
	
	void Update () {

		WheelHit hit;
		GetComponent<WheelCollider>().GetGroundHit(out hit);
		currentFrictionValue = Mathf.Abs(hit.sidewaysSlip);
		float rpmf = GetComponent<WheelCollider>().rpm;
		
		// && binds tighter than ||, so effects run whenever sideways slip reaches skidAt, or when
		// a grounded rear wheel turns under 300 rpm while CarController's Sp is held.
		if (skidAt <= currentFrictionValue || (rpmf < 300) && (CarObj.transform.root.GetComponent<CarController>().Sp == 1) && rearWheel == true && hit.collider ) { 
			SkidObj.renderer.enabled = true;
			// skidON starts the audio once per skid rather than every frame.
			if (!skidON){ 
				if (audioIN == true) SkidObj.GetComponent<AudioSource>().Play();
				skidON = true;
			}
			skidSmoke.GetComponent<ParticleEmitter>().emit = true; //煙の筋を表示
		}else {
			SkidObj.renderer.enabled = false;
			if (audioIN == true) SkidObj.GetComponent<AudioSource>().Stop();
			skidON = false;
			skidSmoke.GetComponent<ParticleEmitter>().emit = false;
			
		}
	}
}
