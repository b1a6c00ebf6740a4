/*
 * Scatters trees at random over a grid laid on the object's scaled x-z footprint when it starts.
 */
using UnityEngine;

[System.Serializable]
public class treeSector : MonoBehaviour {
	
	public GameObject treeObj;
	
	private float scaleX;
	private float scaleZ;
	
	public int treeObjX=5;
	public int treeObjZ=5;
	
	private int squareX;
	private int squareZ;
	
	public int apearRate=5;
	
	
	void Start () {
		
		scaleX=transform.localScale.x;
		scaleZ=transform.localScale.z;
		
		// Partial cells are dropped: a scale of 23 with cell size 5 gives 4 cells.
		squareX=(int)(scaleX/treeObjX);
		squareZ=(int)(scaleZ/treeObjZ);
		
		var oX=transform.position.x-scaleX/2;
		var oZ=transform.position.z-scaleZ/2;
		
		for(var i=0;i<squareZ;i++){
			for(var j=0;j<squareX;j++){
				
				var appearRandom=Random.Range(0,10);
				// Random.Range(0,10) returns 0 to 9, so apearRate 5 fills about half the cells;
				// yaw is 0 to 89 degrees.
				if(appearRandom<apearRate){
					var rS=Random.Range(0,90);
					// treeObjX/2 is integer division, so cell size 5 puts trees 2 units into the
					// cell; y is always 0.
					Instantiate(treeObj,new Vector3(oX+treeObjX*j+treeObjX/2, 0, oZ+treeObjZ*i+treeObjZ/2), Quaternion.Euler(0, rS, 0));
				}
			}
		}
	}
}
