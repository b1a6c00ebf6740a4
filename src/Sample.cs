/*
 * Draws three full-width buttons, 100 pixels tall and stacked from the top, that hide, show or
 * refresh the ad through AdMobManager.instance.
 */
using UnityEngine;

[System.Serializable]
public class Sample : MonoBehaviour {

	
	public void  OnGUI (){
	 
	int n = 0;
	if( GUI.Button(new Rect (0 ,(n ++) *100,Screen.width,100),"Hide Ad" ))
		AdMobManager.instance.hide();
	 
	if( GUI.Button(new Rect (0 ,(n ++) *100,Screen.width,100),"Show Ad" ))
		AdMobManager.instance.show();
	 
	if( GUI.Button(new Rect (0 ,(n ++) *100,Screen.width,100),"Refresh Ad" ))
		AdMobManager.instance.refresh();
		
	
		
	}
}
