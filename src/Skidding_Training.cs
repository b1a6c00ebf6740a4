/*
 * Runs on a WheelCollider's object and shows the skid object, its audio and the smoke while the
 * wheel slips sideways by skidAt or more. A rear wheel also triggers it when on the ground under
 * 300 rpm while the car's Sp is set.
 */
using UnityEngine;

[System.Serializable]
public class Skidding_Training : MonoBehaviour {

private float currentFrictionValue;
public float skidAt=1.5f;
private bool skidON;

public GameObject SkidObj;
public GameObject skidSmoke;

public float smokeDepth=0.4f;

public bool rearWheel;

public GameObject CarObj;



private bool audioIN;


	public void  Start (){
	skidSmoke.transform.position=transform.position;
	Vector3 smokePosition=skidSmoke.transform.position;
	smokePosition.y=skidSmoke.transform.position.y-smokeDepth;
	skidSmoke.transform.position=smokePosition;
	SkidObj.renderer.enabled=false;
	
	if(SkidObj.GetComponent<AudioSource>().enabled==true){
	audioIN=true; 
	}else{
	audioIN=false;
	}
	
	}
	
	public void  Update (){//workplace
	
	WheelHit hit;
	GetComponent<WheelCollider>().GetGroundHit(out hit);
	currentFrictionValue=Mathf.Abs(hit.sidewaysSlip);
	
	var wheelspin= GetComponent<WheelCollider>().rpm;
	
	// hit.collider is null when GetGroundHit finds no contact, so the spin case needs the wheel on
	// the ground.
	if(skidAt <=currentFrictionValue || (wheelspin <300 && 
	CarObj.transform.root.GetComponent<CarController_Training>().Sp==1 && rearWheel==true
	&& hit.collider ))
	{
	SkidObj.renderer.enabled=true;
		if(!skidON){
		// skidON makes Play run once when a skid starts, not every frame; audioIN was read once in
		// Start.
		if (audioIN==true) {SkidObj.audio.Play();}
		
		skidON=true;
		}
	skidSmoke.particleEmitter.emit=true; 

	}else{
	SkidObj.renderer.enabled=false;
		if(audioIN==true){SkidObj.audio.Stop();}skidON=false;
	skidSmoke.particleEmitter.emit=false; 
	}
	
	
	
	}
}
