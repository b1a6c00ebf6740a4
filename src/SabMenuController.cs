using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the race-select screen: a battle chosen up to the furthest unlocked one, then the race,
/// free driving or the menu.
/// </summary>
public class SabMenuController : MonoBehaviour {

	public GameObject pushSound;

	private int battleNum;
	private int battleClearNum;

	private int sw;
	private int sh;

	public GUIStyle labelStyle1;
	public GUIStyle labelStyle2;

	public void Start () {
		sw=Screen.width;
		sh=Screen.height;
		labelStyle1.fontSize=28*sh/480;
		labelStyle2.fontSize=50*sh/480;

		// The race stores battleNum+1 here after a win in the furthest battle; a new save has 0,
		// and battle 1 is always open.
		battleClearNum=PlayerPrefs.GetInt("BuggyRacing_battleClearNum");
		if(battleClearNum<1)battleClearNum=1;
		battleNum=battleClearNum;
	}

	public void OnGUI () {
		GUI.Label(new Rect(sw*1/2,sh*3/8,0,0),"Battle "+string.Format("{0:D3}",battleNum),labelStyle2);

		if (GUI.Button(new Rect(sw*1/6,sh*3/8,sw/6,sh/8),"<",labelStyle1) && battleNum>1) {
			Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
			battleNum--;
		}
		if (GUI.Button(new Rect(sw*4/6,sh*3/8,sw/6,sh/8),">",labelStyle1) && battleNum<battleClearNum) {
			Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
			battleNum++;
		}

		if (GUI.Button(new Rect(sw*1/6,sh*6/8,sw/6,sh/8),"MENU",labelStyle1)) {
			Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
			StartCoroutine(GoLevel("Menu"));
		}

		if (GUI.Button(new Rect(sw*2.5f/6,sh*6/8,sw/6,sh/8),"FREE DRIVING",labelStyle1)) {
			Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
			StartCoroutine(GoLevel("Training"));
		}

		if (GUI.Button(new Rect(sw*4/6,sh*6/8,sw/6,sh/8),"GO RACE",labelStyle1)) {
			Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
			// Every battle runs on GameController's own defaults; only the gold grows with the
			// battle number.
			PlayerPrefs.SetInt("BuggyRacing_battleNum",battleNum);
			PlayerPrefs.SetInt("BuggyRacing_RaceSceneNum",1);
			PlayerPrefs.SetFloat("BuggyRacing_RivalCar1TopSpeed",180);
			PlayerPrefs.SetFloat("BuggyRacing_RivalCar1MaxTorque",32.5f);
			PlayerPrefs.SetInt("BuggyRacing_RivalTexNum",6);
			PlayerPrefs.SetString("BuggyRacing_RivalWingName","wing1");
			StartCoroutine(GoLevel("Main"));
		}
	}

	// GoLevel : waits for the click sound, then loads the level.
	IEnumerator GoLevel(string level)
	{
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(level);
	}
}
