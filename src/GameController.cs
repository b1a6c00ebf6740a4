/*
 * Runs one race from countdown to result screen, driven by gameMode. Mode 0 counts down 3 s with
 * rival AI off and the player's torque at zero, and 1 is racing. 2 is set when the player's laps
 * reach goalLaps, 3 is written by GoalSector after it stores finishRank, 4 drives a CarDamy clone
 * forward and 5 offers MENU and RETRY. Start reads tuning and progress from PlayerPrefs and builds
 * the track. Update advances the modes, OnGUI draws the HUD from the same timers and pauses
 * through Teishi and Time.timeScale, and GetGoldCheck pays out and saves once per race.
 */
using UnityEngine;
using Boo.Lang;
using System.Collections;

[System.Serializable]
public class GameController : MonoBehaviour {
	
	/// <summary>
	/// One-based index into the parallel RaceScenes and Paths arrays; Start overwrites it from
	/// PlayerPrefs, so the stored value must be at least 1.
	/// </summary>
	private int RaceSceneNum=1;
	
	/// <summary>
	/// Stock player tuning, used only when the saved car grade is 0.
	/// </summary>
	private float CarTopSpeed=160;
	private float CarMaxTorque=30;
	private float CarhighSpeedSteerAngel=1.8f;
	
	/// <summary>
	/// Start reads only rival 1 from PlayerPrefs and derives rivals 2 to 4 from it, so these
	/// initial values are replaced.
	/// </summary>
	private float RivalCar1TopSpeed=180;
	private float RivalCar1MaxTorque=32.5f;
	
	private float RivalCar2TopSpeed=177;
	private float RivalCar2MaxTorque=32;
	
	private float RivalCar3TopSpeed=174;
	private float RivalCar3MaxTorque=31;
	
	private float RivalCar4TopSpeed=171;
	private float RivalCar4MaxTorque=30;
	
	
	
	/// <summary>
	/// Laps the player must finish. Start sets it to 2 after reading the stored value, and the
	/// finish test, HUD and goal sign all compare against it.
	/// </summary>
	public int goalLaps=3;
	
	private int CarTexNum=1;
	private string CarWingName="";
	private int RivalTexNum=6;
	private string RivalWingName="wing1";
	
	
	/// <summary>
	/// battleNum scales the gold reward; battleClearNum is saved progress that GetGoldCheck may
	/// advance, and battleClearNew records that it did so this race.
	/// </summary>
	private int battleNum;
	private int battleClearNum;
	private bool battleClearNew;
	
	/// <summary>
	/// Loop from 0 up to 1.0 s and 1.5 s respectively to blink the result labels in OnGUI.
	/// </summary>
	private float timer4=0;
	private float timer5=0;
	
	public GameObject[] RaceScenes;	
	public GameObject[] Paths;
	
	public GameObject Car;
	public GameObject RivalCar1;
	public GameObject RivalCar2;
	public GameObject RivalCar3;
	public GameObject RivalCar4;
	public GameObject CarDamy;
	
	
	/// <summary>
	/// In mode 0 counts up to the 3 s start; in mode 1 it restarts at 0 and stops after 1 s, only
	/// to time the GO label.
	/// </summary>
	private float timer=0;
	public int gameMode=0;
	private float timer3=0;
	
	
	/// <summary>
	/// Number of rivals level with or ahead of the player at the finish, 0 meaning first;
	/// GoalSector writes it before setting mode 3.
	/// </summary>
	public int finishRank;

	public GameObject GoalText;
	public GameObject GoalSectorObj;
	
	
	private int getGold;
	private int totalGold;
	
	/// <summary>
	/// Screen size captured once in Start; layout and font sizes do not follow later resolution
	/// changes.
	/// </summary>
	private int sw;
	private int sh;
	
	public GUIStyle labelStyle1;
	public GUIStyle labelStyle2;
	public GUIStyle labelStyle3;
	public GUIStyle labelStyle4;
	public GUIStyle labelStyle5;
	public GUIStyle labelStyle6;
	public GUIStyle labelStyle7;
	
	public Material carBodyMaterial;
	public Texture[] carTextures;
	
	
	public Material rivalBodyMaterial;
	public Texture[] rivalTextures;
	
	public GameObject pushSound;
	public GameObject bgmSound;
	public GameObject bgmSound2;
	
	
	/// <summary>
	/// CarRank is written each frame by GoalSector during modes 0 and 1; CarLap is the player's
	/// Laps minus one, so it is -1 before the car first crosses the line.
	/// </summary>
	public int CarRank;
	private int CarLap;
	
	public Texture2D mainBack;
	
	public GameObject startYaji;
		
	void  Start ()
	{
		
		// The garage saves the car only on a grade-up; grade 0 keeps the stock car of the fields.
		if(PlayerPrefs.GetInt("BuggyRacing_CarGrade")!=0){
		CarTopSpeed=PlayerPrefs.GetFloat("BuggyRacing_CarTopSpeed");
		CarMaxTorque=PlayerPrefs.GetFloat("BuggyRacing_CarMaxTorque");
		CarhighSpeedSteerAngel=PlayerPrefs.GetFloat("BuggyRacing_CarhighSpeedSteerAngel");
		
		CarTexNum=PlayerPrefs.GetInt("BuggyRacing_CarTexNum");
		CarWingName=PlayerPrefs.GetString("BuggyRacing_CarWingName");
		}
		
		// Read whether or not the car was upgraded; a missing key reads as 0.
		battleNum=PlayerPrefs.GetInt("BuggyRacing_battleNum");
		totalGold=PlayerPrefs.GetInt("BuggyRacing_totalGold");
		battleClearNum=PlayerPrefs.GetInt("BuggyRacing_battleClearNum");
		
		RaceSceneNum=PlayerPrefs.GetInt("BuggyRacing_RaceSceneNum");
		
		RivalTexNum=PlayerPrefs.GetInt("BuggyRacing_RivalTexNum");
		RivalWingName=PlayerPrefs.GetString("BuggyRacing_RivalWingName");
		
		goalLaps=PlayerPrefs.GetInt("BuggyRacing_goalLaps");
		
		
		goalLaps=2;
		
		// Rival 1 sets the pace and each later rival trails by 3 speed and 0.5 torque, e.g. 180
		// and 32.5 give 177/32, 174/31.5 and 171/31.
		RivalCar1TopSpeed=PlayerPrefs.GetFloat("BuggyRacing_RivalCar1TopSpeed");
		RivalCar1MaxTorque=PlayerPrefs.GetFloat("BuggyRacing_RivalCar1MaxTorque");
		
		RivalCar2TopSpeed=RivalCar1TopSpeed-3;
		RivalCar3TopSpeed=RivalCar1TopSpeed-6;
		RivalCar4TopSpeed=RivalCar1TopSpeed-9;
		RivalCar2MaxTorque=RivalCar1MaxTorque-0.5f;
		RivalCar3MaxTorque=RivalCar1MaxTorque-1.0f;
		RivalCar4MaxTorque=RivalCar1MaxTorque-1.5f;
	
	
		// Track and waypoint path for the chosen scene are spawned at the origin with the
		// controller's rotation.
		Instantiate(RaceScenes[RaceSceneNum-1],new Vector3(0,0,0), transform.rotation);	
		Instantiate(Paths[RaceSceneNum-1],new Vector3(0,0,0), transform.rotation);
			
		
		Car.transform.root.gameObject.GetComponent<CarController>().topSpeed=CarTopSpeed;
		Car.transform.root.gameObject.GetComponent<CarController>().maxTorque=CarMaxTorque;
		Car.transform.root.gameObject.GetComponent<CarController>().highSpeedSteerAngel=CarhighSpeedSteerAngel;
		
			
		
		RivalCar1.transform.root.gameObject.GetComponent<AICar>().topSpeed=RivalCar1TopSpeed;
		RivalCar1.transform.root.gameObject.GetComponent<AICar>().maxTorque=RivalCar1MaxTorque;
		RivalCar2.transform.root.gameObject.GetComponent<AICar>().topSpeed=RivalCar2TopSpeed;
		RivalCar2.transform.root.gameObject.GetComponent<AICar>().maxTorque=RivalCar2MaxTorque;
		RivalCar3.transform.root.gameObject.GetComponent<AICar>().topSpeed=RivalCar3TopSpeed;
		RivalCar3.transform.root.gameObject.GetComponent<AICar>().maxTorque=RivalCar3MaxTorque;
		RivalCar4.transform.root.gameObject.GetComponent<AICar>().topSpeed=RivalCar4TopSpeed;
		RivalCar4.transform.root.gameObject.GetComponent<AICar>().maxTorque=RivalCar4MaxTorque;
		
		
		// Texture numbers are one-based like RaceSceneNum; the stock car has texture 1.
		carBodyMaterial.mainTexture =carTextures[CarTexNum-1];
		// Shows one named wing mesh under a fixed child path; an empty name leaves the wings as
		// the prefab has them.
		if(CarWingName!="")Car.transform.FindChild("vehicle-03").FindChild("wing_four").FindChild(CarWingName).gameObject.renderer.enabled=true;
		
        rivalBodyMaterial.mainTexture =rivalTextures[RivalTexNum-1];
		if(RivalWingName!=""){
			RivalCar1.transform.FindChild("RivalCar").FindChild("vehicle-04").FindChild("wing_four").FindChild(RivalWingName).gameObject.renderer.enabled=true;
			RivalCar2.transform.FindChild("RivalCar").FindChild("vehicle-04").FindChild("wing_four").FindChild(RivalWingName).gameObject.renderer.enabled=true;
			RivalCar3.transform.FindChild("RivalCar").FindChild("vehicle-04").FindChild("wing_four").FindChild(RivalWingName).gameObject.renderer.enabled=true;
			RivalCar4.transform.FindChild("RivalCar").FindChild("vehicle-04").FindChild("wing_four").FindChild(RivalWingName).gameObject.renderer.enabled=true;
		}
		
			timer=0;
		timer3=0;
		timer4=0;
		timer5=0;
		gameMode=0;
		battleClearNew=false;
		// AI is off and the player's torque is zero, so nothing drives during the countdown until
		// Update restores CarMaxTorque at 3 s.
		RivalCar1.transform.root.gameObject.GetComponent<AICar>().enabled=false;
		RivalCar2.transform.root.gameObject.GetComponent<AICar>().enabled=false;
		RivalCar3.transform.root.gameObject.GetComponent<AICar>().enabled=false;
		RivalCar4.transform.root.gameObject.GetComponent<AICar>().enabled=false;
		
		Car.transform.root.gameObject.GetComponent<CarController>().maxTorque=0;
		
		
		sw=Screen.width;
		sh=Screen.height;
		
		// Sizes are set for a 480-pixel-high screen; multiplying before the integer divide keeps
		// precision, e.g. sh 720 gives 111*720/480 = 166.
		labelStyle1.fontSize=111*sh/480;
		labelStyle2.fontSize=88*sh/480;
		labelStyle3.fontSize=38*sh/480;
		labelStyle4.fontSize=28*sh/480;
		labelStyle6.fontSize=50*sh/480;
		labelStyle7.fontSize=28*sh/480;
	}
	
	void  Update () {
		
		if(gameMode==0)timer+=Time.deltaTime;
		// AI and full torque are switched on in the same frame, so the player and rivals start
		// together; timer is reset for reuse in mode 1.
		if(gameMode==0 && timer>=3){
			RivalCar1.transform.root.gameObject.GetComponent<AICar>().enabled=true;
			RivalCar2.transform.root.gameObject.GetComponent<AICar>().enabled=true;
			RivalCar3.transform.root.gameObject.GetComponent<AICar>().enabled=true;
			RivalCar4.transform.root.gameObject.GetComponent<AICar>().enabled=true;
			
			Car.transform.root.gameObject.GetComponent<CarController>().maxTorque=CarMaxTorque;
			
			gameMode=1;
			timer=0;
		}
		// Stops counting at 1 s; OnGUI shows GO only while it is below 0.5.
		if(gameMode==1 && timer<1)timer+=Time.deltaTime;
		
		// Read every frame in all modes, so the HUD and goal sign keep following laps after the
		// finish.
		CarLap=Car.transform.root.gameObject.GetComponent<CarController>().Laps-1;
		// With goalLaps 2 this trips when Laps reaches 3; GoalSector then ranks the finish and
		// sets mode 3.
		if(gameMode==1 && CarLap>=goalLaps)gameMode=2;
		
		
		// Mode 3 lasts one frame: the player car is sunk to y -5 and made kinematic so physics
		// stops moving it, and a CarDamy clone is spawned where it was.
		if(gameMode==3){
			Vector3 carPosition=Car.transform.position;
			Car.transform.position=new Vector3(carPosition.x,-5,carPosition.z);
			Car.rigidbody.isKinematic=true;
			
			
			// damyForward is captured once, so mode 4 moves the clone in a straight line.
			CarDamyClone=Instantiate(CarDamy,carPosition, transform.rotation) as GameObject;
			damyForward=CarDamyClone.transform.forward;
			// The clone's hierarchy follows the rival layout, so the player's wing is looked up
			// under that path.
			if(CarWingName!="")CarDamyClone.transform.FindChild("RivalCar").FindChild("vehicle-04").FindChild("wing_four").FindChild(CarWingName).gameObject.renderer.enabled=true;
			
			
			// Every rival drops to the same 160/30 tuning once the player has finished.
			RivalCar1.transform.root.gameObject.GetComponent<AICar>().topSpeed=160;
			RivalCar1.transform.root.gameObject.GetComponent<AICar>().maxTorque=30;
			RivalCar2.transform.root.gameObject.GetComponent<AICar>().topSpeed=160;
			RivalCar2.transform.root.gameObject.GetComponent<AICar>().maxTorque=30;
			RivalCar3.transform.root.gameObject.GetComponent<AICar>().topSpeed=160;
			RivalCar3.transform.root.gameObject.GetComponent<AICar>().maxTorque=30;
			RivalCar4.transform.root.gameObject.GetComponent<AICar>().topSpeed=160;
			RivalCar4.transform.root.gameObject.GetComponent<AICar>().maxTorque=30;
			
			
			// Relies on GoalSector having set finishRank, which it does before writing mode 3.
			GetGoldCheck();	
						
			
			// bgmSound plays only for first place; any other rank plays bgmSound2.
			if(finishRank==0)bgmSound.audio.Play();
				else bgmSound2.audio.Play();
			gameMode=4;
		}
		// The clone moves 20 units per second along damyForward, about 50 units over the 2.5 s
		// before mode 5.
		if(gameMode==4 && timer3<2.5f){
			timer3+=Time.deltaTime;
			CarDamyClone.transform.position+=damyForward*20*Time.deltaTime;
		}
		else if(gameMode==4)
		gameMode=5;
		
		
		// The clear banner in OnGUI shows while timer4 is below 0.7 s of each 1 s cycle.
		if(battleClearNew==true){
			timer4+=Time.deltaTime;
			if(timer4>1.0f)timer4=0;
		}
		
		// The result label shows while timer5 is below 1.2 s of each 1.5 s cycle.
		if(gameMode==3 || gameMode==4 || gameMode==5){
		timer5+=Time.deltaTime;
		if(timer5>1.5f)timer5=0;
		}
		
		GoalTextControl();
		
		// Destroyed Unity objects compare equal to null, so Destroy runs once after the countdown
		// ends.
		if(this.startYaji!=null && gameMode!=0)
		Destroy(this.startYaji);
		
	}
	
	
	
	void OnGUI () {
		
		// Drawn first in each OnGUI pass so labels and buttons lie on top.
		GUI.DrawTexture(new Rect(0,0,sw,sh),mainBack);
		
		
		// Pos counts the player plus four rivals; while CarLap is -1 the lap shows as 0.
		if(CarLap>=0)GUI.Label(new Rect(sw*1/2,sh*0,0,0),"Lap : "+CarLap+" / "+goalLaps+"       Pos : "+(CarRank+1)+" / 5", labelStyle7);
		else GUI.Label(new Rect(sw*1/2,sh*0,0,0),"Lap : 0 / "+goalLaps+"       Pos : "+(CarRank+1)+" / 5", labelStyle7);
		
		
		if(gameMode==0){
			// The cast truncates, so this shows 3 while timer is under 1, then 2, then 1 until
			// mode 1 starts at 3 s.
			int timeLimit=(int)(4-timer);
			if(timeLimit>0)
			GUI.Label(new Rect(sw*1/2,sh*1/2,0,0),""+timeLimit,labelStyle1);
		}
		
		if(gameMode==1 && timer<0.5f)
		GUI.Label(new Rect(sw*1/2,sh*1/2,0,0),"GO",labelStyle1);
		
		
		if(gameMode==2 || gameMode==3 ||gameMode==4||gameMode==5)
		GUI.Label(new Rect(sw*1/2,sh*2.5f/10,0,0),"FINISH",labelStyle2);
		
		
		if(gameMode==3||gameMode==4||gameMode==5){
			if(timer5<1.2f)
			GUI.Label(new Rect(sw*1/2,sh*7/10,0,0),"Pos : "+(finishRank+1)+" / Get "+getGold+" G",labelStyle3);
			
			if(battleClearNew==true){
				if(timer4<0.7f)
				GUI.Label(new Rect(sw*1/2,sh*3.7f/10,0,0),"Battle "+string.Format("{0:D3}",battleClearNum)+" Clear!",labelStyle6);
			}
		}
		
		
		if(gameMode==5){
			
				// Appears only after the clone's run has ended.
				if (GUI.Button (new Rect(sw*1.5f/6,sh*6/8,sw/6,sh/8), "MENU", labelStyle4)) {
				Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
				StartCoroutine(GoMenu());
			}
			if (GUI.Button (new Rect(sw*3.5f/6,sh*6/8,sw/6,sh/8), "RETRY", labelStyle4)) {
				Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
				StartCoroutine(GoRetry());
			}
		}
		
		
		// Pause button, only in mode 1; its y is a tenth of the screen width. Time.timeScale 0
		// freezes Update's timers and physics while OnGUI keeps drawing.
		if(gameMode==1 && GUI.Button(new Rect(sw*0/10,sw*1/10,sh*1/8,sh*1/8),"",labelStyle5)){		
			Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);			
			
			Teishi=1;
			Time.timeScale=0;
		}
		
		
		// Each button restores timeScale to 1 first: WaitForSeconds in GoMenu and GoRetry uses
		// scaled time and would not finish at 0, and the scale carries into the loaded scene.
		if(Teishi==1){
			if (GUI.Button (new Rect(sw*1.5f/6,sh*6/8,sw/6,sh/8), "MENU", labelStyle4)) {
				Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
				Time.timeScale=1;
			Teishi=0;
				StartCoroutine(GoMenu());
			}
			
			if (GUI.Button (new Rect(sw*2.5f/6,sh*6/8,sw/6,sh/8), "RESUME", labelStyle4)) {
				Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
				Time.timeScale=1;
			Teishi=0;
			}
			
			
			
			if (GUI.Button (new Rect(sw*3.5f/6,sh*6/8,sw/6,sh/8), "RETRY", labelStyle4)) {
				Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
				Time.timeScale=1;
			Teishi=0;
				StartCoroutine(GoRetry());
			}
		}
		
		
		// Second button, under the pause one, stands the car upright.
		if(gameMode==1 && GUI.Button(new Rect(sw*0/10,sw*1/10+sh*1/8,sh*1/8,sh*1/8),"",labelStyle5)){		
			Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
			
			// Lifts the car to y 1.2, then clears roll (z) and pitch (x) in two separate writes,
			// keeping yaw.
			var carPosition=Car.transform.position;
			carPosition.y=1.2f;
			Car.transform.position=carPosition;
			
			var carAngles=Car.transform.localEulerAngles;
			carAngles.z=0;
			Car.transform.localEulerAngles=carAngles;
			
			carAngles=Car.transform.localEulerAngles;
			carAngles.x=0;
			Car.transform.localEulerAngles=carAngles;
			
		}
	}
	
	
	/// <summary>
	/// Waits 0.5 s of scaled time, then loads the menu scene.
	/// </summary>
	IEnumerator GoMenu()
    {
		yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("SabMenu");
    }
	
	/// <summary>
	/// Reloads the race scene; its Start rereads PlayerPrefs, including gold and progress saved by
	/// a finished race.
	/// </summary>
	IEnumerator GoRetry()
    {
		yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("Main");
    }
	
	
	
	/// <summary>
	/// Set in mode 3 and used only in mode 4.
	/// </summary>
	private Vector3 damyForward;
	private GameObject CarDamyClone;
	
	
	/// <summary>
	/// 1 while paused from the mode 1 button; the three pause buttons set it back to 0.
	/// </summary>
	int Teishi=0;
	
	/// <summary>
	/// Called every frame from Update; the GoalSector lookup and sign placement, 13 units above the
	/// sector, happen only on the first call.
	/// </summary>
	public void GoalTextControl(){
		if(GoalSectorObj==null){
			GoalSectorObj=GameObject.Find("GoalSector");
			GoalText.transform.position=new Vector3(GoalSectorObj.transform.position.x,13,GoalSectorObj.transform.position.z);
		}
		
		
		TextMesh text = GoalText.GetComponent<TextMesh>();
		
		// START while Laps is 0, Go to Lap while Laps is below goalLaps, FINISH from the last lap
		// on; with goalLaps 2, Laps 1 gives Go to Lap and Laps 2 FINISH.
		if(CarLap+1==0)text.text="START";
		
		else if(goalLaps>CarLap+1)
		text.text="Go to Lap";
		
		else
		text.text="FINISH";
	}
	
	
	/// <summary>
	/// Runs once per race in mode 3: pays by finishRank scaled by battleNum and saves the totals.
	/// </summary>
	public void GetGoldCheck(){
		if(finishRank==0){
			// E.g. battleNum 4 pays 1000+4*200 = 1800 for first; second would get 900, third 450,
			// fourth 180 and last nothing.
			getGold=1000+battleNum*200;
		
			// Progress advances only when this battle is at or past the furthest cleared, and not
			// past 100, so replaying an earlier battle adds gold but no clear.
			if(battleClearNum<=battleNum && battleClearNum<100){
				battleClearNum=battleNum+1;
				battleClearNew=true;
			}	
		}else if(finishRank==1){
			getGold=500+battleNum*100;
		}else if(finishRank==2){
			getGold=250+battleNum*50;
		}else if(finishRank==3){
			getGold=100+battleNum*20;
		}else{
			getGold=0;
		}
		
		
		// Written to PlayerPrefs here, so the menu and the next Start see the new totals.
		totalGold=totalGold+getGold;
		PlayerPrefs.SetInt("BuggyRacing_totalGold",totalGold);
		PlayerPrefs.SetInt("BuggyRacing_battleClearNum",battleClearNum);
	}
	
}
