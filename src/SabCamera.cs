/*
 * Orbits the target about the world vertical axis at 30 degrees per second.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class SabCamera : MonoBehaviour {
	
	public GameObject target;
	
	void  Start (){
	}
	
	void  Update (){
		transform.RotateAround(target.transform.position,new Vector3(0,1,0), 30 * Time.deltaTime);
	}
	
}
