/*
 * Bobs the object three units around height 23, at six radians per second.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class startYaji : MonoBehaviour {
	
	void  Start () {
		
	}
	
	void  Update () {
		
			var position = transform.position;
			position.y=23f+Mathf.Sin(Time.time*6.0f)*3;
			transform.position=position;
		
	}
}
