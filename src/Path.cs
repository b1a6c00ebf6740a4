/*
 * Holds the ordered waypoints that CarController reads and, in the editor, draws lines between
 * consecutive ones with a sphere at each after the first.
 */
using UnityEngine;

public class Path : MonoBehaviour {
	
	public GameObject[] paths;
	public Color rayColor = Color.white;
	
	void OnDrawGizmos () {
		Gizmos.color = rayColor;
		for (int i = 0; i < paths.Length; i++) {
			Vector3 position = paths[i].transform.position;
			if (i > 0) {
				Vector3 previous = paths[i - 1].transform.position;
				Gizmos.DrawLine(previous, position);
				Gizmos.DrawWireSphere(position, 0.3f);
			}
		} 
	}
}
