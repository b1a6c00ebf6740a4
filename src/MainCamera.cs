using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class MainCamera : MonoBehaviour {
	
	public GameObject mainCar;

	
	void  Start (){
	}
	
	void  Update (){
		
		// The camera follows the car's x with a fixed 30-unit offset and the car's z exactly,
		// keeping its own height and rotation.
		var xx=mainCar.transform.position.x-30;
		var hy = transform.position;
		hy.x=xx;
		transform.position=hy;
		
		var zz=mainCar.transform.position.z-0;
		var hz = transform.position;
		hz.z=zz;
		transform.position=hz;
	}
	
}
