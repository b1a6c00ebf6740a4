/*
 * Ranks the player against every car tagged AI. During the countdown and the race it writes a live
 * CarRank to GameController each frame; when GameController reports mode 2 it computes finishRank
 * once and sets mode 3. Start finds the objects by the tags Car and AI and the name
 * GameController, so these must exist in the scene.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class GoalSector : MonoBehaviour {
	
	public GameObject CarObj;
	public GameObject[] AIcars;
	public int rank;
	
	public GameObject GameControllerObj;
	
	void  Start (){
		CarObj=GameObject.FindGameObjectWithTag("Car");
		
		AIcars=GameObject.FindGameObjectsWithTag("AI");
		
		GameControllerObj=GameObject.Find("GameController");
	}
	
	void  Update (){
		
		var controller=GameControllerObj.transform.root.gameObject.GetComponent<GameController>();
		var gameMode=controller.gameMode;
		// Setting mode 3 only after finishRank is stored means GameController always reads the
		// final rank.
		if(gameMode==0 || gameMode==1)RankCheck();
		
		if(gameMode==2)
		{
			FinishRankCheck();
			controller.gameMode=3;
		}
	}
	
	
	
	
	/// <summary>
	/// Rank counts rivals ahead by comparing laps, then path index, then the distance still to go to
	/// the target waypoint: the nearer car is ahead.
	/// </summary>
	public void RankCheck(){
		
		var CarLap=CarObj.transform.root.gameObject.GetComponent<CarController>().Laps;
		var CarPath=CarObj.transform.root.gameObject.GetComponent<CarController>().currentPath;
		var CarDis=CarObj.transform.root.gameObject.GetComponent<CarController>().currentDistance;
		
		rank=0;
		for(var i=0;i<AIcars.Length;i++){
			var AILap=AIcars[i].transform.root.gameObject.GetComponent<AICar>().Laps;
			if(AILap>CarLap)rank++;
			else if(AILap==CarLap){
				var AIPath=AIcars[i].transform.root.gameObject.GetComponent<AICar>().currentPath;
				
				// Path index 0 counts as further along than any nonzero index on the same lap: a
				// rival on 0 is ahead of a player on 5, and a player on 0 beats a rival on 5.
				if(CarPath!=0 && AIPath!=0){
					if(AIPath>CarPath)rank++;
					else if(AIPath==CarPath){
						var AIDis=AIcars[i].transform.root.gameObject.GetComponent<AICar>().currentDistance;
						if(AIDis<CarDis)rank++;
					}
				}else{
					if(CarPath==0 && AIPath!=0){}
					else if(CarPath!=0 && AIPath==0)rank++;
					else if(CarPath==0 && AIPath==0){
						var AIDisL=AIcars[i].transform.root.gameObject.GetComponent<AICar>().currentDistance;
						if(AIDisL<CarDis)rank++;
					}
				}
			}
		}
		GameControllerObj.transform.root.gameObject.GetComponent<GameController>().CarRank=rank;
	}
	
	
	
	
	public void FinishRankCheck(){
		// Ties count against the player: with player Laps 3 and rivals on 3, 2, 2 and 3,
		// finishRank is 2, shown as Pos 3.
		int finishRank=0;
		var CarLap=CarObj.transform.root.gameObject.GetComponent<CarController>().Laps;
		
		for(var i=0;i<AIcars.Length;i++){
			var AILap=AIcars[i].transform.root.gameObject.GetComponent<AICar>().Laps;
			if(AILap>=CarLap)finishRank++;
		}
		GameControllerObj.transform.root.gameObject.GetComponent<GameController>().finishRank=finishRank;
	}
}
