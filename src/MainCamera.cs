/*
 * Keeps the camera 30 units toward negative x from the car and at its z, leaving height unchanged.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class MainCamera : MonoBehaviour {
	
	public GameObject mainCar;

	
	void  Start (){
	}
	
	void  Update (){
		
		var position = transform.position;
		position.x=mainCar.transform.position.x-30;
		transform.position=position;
		
		position = transform.position;
		position.z=mainCar.transform.position.z;
		transform.position=position;
	}
	
}
