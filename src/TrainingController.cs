/*
 * Sets up the free-driving scene. It loads the saved car setup from PlayerPrefs and pushes top
 * speed, torque and high-speed steering into the car's CarController_Training. It then applies the
 * body texture and wing and draws pause, menu, resume and reset buttons.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TrainingController : MonoBehaviour {
	
	private float CarTopSpeed; 
	private float CarMaxTorque;
	private float CarhighSpeedSteerAngel;
	private int CarTexNum;
	private string CarWingName;
	private int CarGrade;
	public GameObject Car ;
	
	
	
	
public Material carBody_T_Material;
public Texture[] car_T_Textures;
public GameObject car_T_Wings;
	
public GameObject pushSound;

public Texture2D mainBack ;
private int sw; 
private int sh;
public GUIStyle labelStyle1;
	
public GUIStyle labelStyle2;
	
	public GUIStyle labelStyle3;
	private int Teishi;
	

	
	
 	 
	public void  Start (){ 
	
	
	
	CarTopSpeed = PlayerPrefs.GetFloat("BuggyRacing_CarTopSpeed");
	CarMaxTorque = PlayerPrefs.GetFloat("BuggyRacing_CarMaxTorque");
	CarhighSpeedSteerAngel = PlayerPrefs.GetFloat("BuggyRacing_CarhighSpeedSteerAngel");
	CarTexNum = PlayerPrefs.GetInt ("BuggyRacing_CarTexNum");
	CarWingName = PlayerPrefs.GetString ("BuggyRacing_CarWingName");
	CarGrade = PlayerPrefs.GetInt ("BuggyRacing_CarGrade");
	
	// PlayerPrefs.GetInt returns 0 for a missing key, so grade 0 gets the default setup.
	if(CarGrade == 0){
	CarTopSpeed=160;
	CarMaxTorque =30.0f;
	CarhighSpeedSteerAngel =1.8f;
	CarTexNum =1;
	CarWingName =string.Empty;
	}
	
	
	Car.transform.root.GetComponent<CarController_Training>().topSpeed=CarTopSpeed;
	Car.transform.root.GetComponent<CarController_Training>().maxTorque=CarMaxTorque;
	Car.transform.root.GetComponent<CarController_Training>().highSpeedSteerAngel=CarhighSpeedSteerAngel;
	
	// CarTexNum counts from 1, so 1 selects car_T_Textures[0].
	carBody_T_Material.mainTexture=car_T_Textures[CarTexNum-1];
	//stock
	if(CarWingName!=string.Empty)car_T_Wings.transform.FindChild(CarWingName).gameObject.renderer.enabled=true;
	
	sw=Screen.width;
	sh=Screen.height;
		// Fonts scale to a 480-pixel height in integer math; labelStyle2 is not resized.
		labelStyle1.fontSize=28*sh/480;
		labelStyle3.fontSize=30*sh/480;
	
	}
	
 	public void  Update (){
 	
	}
	
	public void  OnGUI (){
	
	GUI.DrawTexture(new Rect(0,0,sw,sh),mainBack);//back kill bom!
	
	GUI.Label( new Rect( sw*1/2, sh*0, 0,0 ),"Free Driving",labelStyle3);
	
			
	
	
	// The pause button is a square sh/8 wide at the left edge, its top sw/10 down. Setting
	// Time.timeScale to 0 stops physics, and Teishi brings up the menu.
	if(GUI.Button(new Rect(sw*0/10,sw*1/10,sh*1/8,sh*1/8),string.Empty,labelStyle2))
			{
			Instantiate(pushSound, new Vector3(0,0,0), Quaternion.identity);//sound
			Teishi=1;
			Time.timeScale=0;
			}//end
	
	if(Teishi==1){
		if(GUI.Button(new Rect(sw* 1.5f / 6,  sh*6 / 8, sw / 6, sh / 8 ),"MENU",labelStyle1) )
		{
		Instantiate(pushSound, new Vector3(0,0,0), Quaternion.identity);//sound
		
		// Time scale returns to 1 before GoMenu starts, because WaitForSeconds counts scaled time
		// and would not finish while paused.
		Time.timeScale=1;
		Teishi=0;
		
			  	StartCoroutine(GoMenu());
		  	
		  	
		  	
		
		}//end
	
	
	if(GUI.Button(new Rect(sw* 3.5f / 6,  sh*6 / 8, sw / 6, sh / 8 ),"RESUME",labelStyle1) )
		{
		Instantiate(pushSound, new Vector3(0,0,0), Quaternion.identity);//sound
		Time.timeScale=1;
		Teishi=0;
		
		

		}//end
	}//teishitye
	
	// The reset button sits directly below the pause button. It lifts the car to height 1.2 and
	// zeroes its roll and pitch, keeping its heading.
	if(GUI.Button(new Rect(sw*0/10,sw*1/10 + sh*1/8,sh*1/8,sh*1/8),string.Empty,labelStyle2))
			{
			Instantiate(pushSound, new Vector3(0,0,0), Quaternion.identity);//sound
				
			Vector3 carPosition=Car.transform.position;
			carPosition.y=1.2f;
			Car.transform.position=carPosition;
			Vector3 carAngles=Car.transform.localEulerAngles;
			carAngles.z=0; 
			Car.transform.localEulerAngles=carAngles;
			carAngles=Car.transform.localEulerAngles;
			carAngles.x=0;
			Car.transform.localEulerAngles=carAngles;
			}
	
	
		
	
	}
	
	/// <summary>
	/// Waits half a second of game time, then loads the scene named Menu.
	/// </summary>
	public IEnumerator GoMenu (){
	yield return new WaitForSeconds(0.5f);
	Application.LoadLevel("Menu");
	}
}
