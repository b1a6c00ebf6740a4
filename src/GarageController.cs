/*
 * A garage screen that shows the player's current car beside the next grade and sells the upgrade
 * for gold. Start reads the saved grade and gold from PlayerPrefs and calls CarTexSet to dress
 * both display cars. OnGUI draws the stats and buttons every frame; a paid upgrade deducts gold,
 * increments CarGrade, then calls CarTexSet and DataSet in that order. Update advances the timers
 * behind the upgrade banner, the not-enough-gold message and the blinking price. Each per-grade
 * table has 20 entries, so CarGrade must stay within 0 to 19, and every read at CarGrade+1 sits
 * behind a CarGrade < 19 check.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GarageController : MonoBehaviour {

	private float CarTopSpeed	;										// 車の最高速度（動的生成用）
	private float CarMaxTorque	;										// 車の最大トルク（動的生成用）
	private float CarhighSpeedSteerAngel;								// 車の最大ハンドル角度（動的生成用）
	private int CarTexNum	;											// 車のテクスチャ番号（動的生成用）
	private string CarWingName;											// 車のウィングの番号（動的生成用）

	// 車の最高速度のグレード別データ
	private float[] CarTopSpeedXs = new float[]{160f , 163f , 166f , 168f , 170f , 
												172f , 174f , 176f , 178f , 180f , 
										 		182f , 184f , 186f , 188f , 190f , 
												192f , 194f , 196f , 198f , 200f 	};

	// 車の最大トルクのグレード別データ
	private float[] CarMaxTorqueXs = new float[]{30f 	, 30.3f 	, 30.5f , 30.8f 	, 31f 	,
												31.3f 	, 31.5f 	, 31.8f , 32f 	, 32.3f 	,
												32.5f 	, 32.8f 	, 33f 	, 33.3f 	, 33.5f 	,
												33.8f 	, 34f 	, 34.3f 	, 34.6f 	, 35f 	};

	// 車の最大ハンドル角度のグレード別データ
	private float[] CarhighSpeedSteerAngelXs = new float[]{1.8f , 1.8f , 1.8f , 1.8f , 1.9f , 
													 	   1.9f , 1.9f , 1.9f , 2.0f , 2.0f , 
														   2.0f , 2.0f , 2.1f , 2.1f , 2.1f , 
													 	   2.1f , 2.2f , 2.2f , 2.2f , 2.2f };

	// 車のテクスチャ番号のグレード別データ
	private int[] CarTexNumXs = new int[]{1,2,2,3,3,4,4,4,5,5,6,6,7,7,8,8,9,9,10,10};

	// 車のウィング名称のグレード別データ
	private string[] CarWingNameXs = new string[]{""		,""			,"wing1" 	,"wing1" 	,"wing1" 	,"wing1" 	,
												  "wing2" 	,"wing2" 	,"wing2" 	,"wing2" 	,"wing3" 	,"wing3" 	,
												  "wing3" 	,"wing3" 	,"wing3" 	,"wing4" 	,"wing4" 	,"wing4" 	,
												  "wing4" 	,"wing4" 		};

	/// <summary>
	/// Zero-based index into every per-grade table and into carPriceXs. It is shown to the player
	/// as CarGrade+1, so a value of 0 appears as "Grade : 01".
	/// </summary>
	private int CarGrade;												// 車のグレード番号（動的生成用）

	private int totalGold = 0;											// そのモードでの合計獲得Gold
	/// <summary>
	/// Entry g is the price of moving into grade g, so the code always reads it at CarGrade+1. For
	/// example, going from grade index 0 to 1 costs carPriceXs[1] = 5000. Entry 0 is never charged.
	/// </summary>
	private int[] carPriceXs = new int[]{0		,5000	,11000	,16500	,23000	,
										 30000	,37500	,45500	,54000	,63000	,
										 72500	,82500	,93000	,104000	,115500	,
										 127500	,140000	,153000	,171000	,200000	};	// グレード別UPグレード料金

	public GameObject pushSound ;										// Push音
	public GameObject fanSound ;										// 歓声
	public GameObject booSound ;										// BOO

	/// <summary>
	/// While true, the "GRADE UP!" banner shows and the upgrade panel, button and arrow are hidden,
	/// until Update clears it after 7 seconds.
	/// </summary>
	private bool gradeUp = false;										// GradeUp判定
	private float timer = 0;											// Gradeアップのタイマー
	/// <summary>
	/// Set when an upgrade is refused; it shows "Not enough Gold" until Update clears it after 3
	/// seconds.
	/// </summary>
	private bool NoMoney = false;										// お金無し判定
	private float timer2 = 0;											// お金無しのタイマー
	/// <summary>
	/// Cycles from 0 to 1.5 seconds; OnGUI uses it to blink the Need Gold label.
	/// </summary>
	private float timer3 = 0;											// UPしますのタイマー


	public Material  carBody_Q1_Material ;								// Q1の車体テクスチャ用Materialの参照入れておく箱
	public Texture[] car_Q1_Textures;									// Q1の車体テクスチャの参照入れておく箱
	public GameObject car_Q1_wing_four;									// Q1の4型ウィング

	public Material  carBody_Q2_Material ;								// Q2の車体テクスチャ用Materialの参照入れておく箱
	public GameObject car_Q2_wing_four;									// Q2の4型ウィング
	public Camera Camera2;												// Q2からの後ろ向き用Camera参照用
	public Texture2D yajirushi;											// UPGRADE矢印绘画用

	private int sw; 													// GUI用画面幅保管
	private int sh;														// GUI用画面高さ保管
	public GUIStyle labelStyle1; 										// GUIStyleを作るための空箱
	public GUIStyle labelStyle2;										// GUIStyleを作るための空箱
	public GUIStyle labelStyle3;										// GUIStyleを作るための空箱
	public GUIStyle labelStyle4;										// GUIStyleを作るための空箱
	public GUIStyle labelStyle5;										// GUIStyleを作るための空箱
	public GUIStyle labelStyle6;										// GUIStyleを作るための空箱
	public GUIStyle labelStyle7;										// GUIStyleを作るための空箱



	// 初期化
	public void Start(){
		
		
		// 画面サイズ取得
		sw = Screen.width;
		sh = Screen.height;
		
		// 文字サイズ調整
		labelStyle1.fontSize 		= 28 * sh / 480;
		// Font sizes scale with screen height against a 480-pixel base using integer arithmetic,
		// e.g. sh = 960 gives 28 * 960 / 480 = 56.
		labelStyle2.fontSize 		= 33 * sh / 480;
		labelStyle3.fontSize 		= 26 * sh / 480;
		labelStyle4.fontSize 		= 33 * sh / 480;
		labelStyle5.fontSize 		= 33 * sh / 480;
		labelStyle6.fontSize 		= 77 * sh / 480;
		labelStyle7.fontSize 		= 50 * sh / 480;

		// 保存データを読み込み
		CarGrade 		= PlayerPrefs.GetInt  ("BuggyRacing_CarGrade");		//　車のグレード番号
		totalGold 		= PlayerPrefs.GetInt  ("BuggyRacing_totalGold");	// 合計獲得G読込み

		// 車のテクスチャ設定
		CarTexSet();


		// Gradeアップタイマーのセット
		timer 		= 0 ;

	}

	// Update is called once per frame
	public void Update () {

		// UPGRADEしますのシーケンス
		if ( gradeUp == true ) 
		{
			timer 		+= Time.deltaTime;

			// After 7 seconds of banner, the flag and timer reset, which brings the upgrade panel
			// back in OnGUI.
			if ( timer > 7) 
			{
				gradeUp = false;
				timer 		= 0 ;
			}

		}

		// UPGRADE時後ろ向くのやめる
		if ( CarGrade < 19 && gradeUp == false ) 
		{
			// Re-enabled every frame while a next grade exists and no banner is showing. The
			// upgrade branch and CarTexSet at the top grade are the places that turn it off.
			Camera2.camera.enabled =true;
		}

		// お金無しのシーケンス
		if ( NoMoney == true ) 
		{
			timer2 		+= Time.deltaTime;
			
			if ( timer2 > 3) 
			{
				NoMoney 	= false;
				timer2 		= 0 ;
			}
		}

		// UPしますのシーケンス
		timer3 		+= Time.deltaTime;
		
		// Wraps every 1.5 s. OnGUI hides the price while timer3 is at least 1.2, so it shows for
		// 1.2 s and blanks for 0.3 s.
		if ( timer3 > 1.5f) 
		{
			timer3 		= 0 ;
		}

	}




	/*
	 * GUIでシーン下部に表示するのを記述。
	 */
	public void OnGUI(){

		//----------------------
		// 車関連の文字表示
		//----------------------
		// 上段文字
		GUI.Label(new Rect(sw * 1 / 4	, sh * 1 / 10	, 0, 0 )," Current Player Car "	,labelStyle5);
		// D2 pads to two digits, so index 8 prints as "09".
		GUI.Label(new Rect(sw * 1 / 4	, sh * 1.8f/ 10	, 0, 0 )," Grade : " + string.Format("{0:D2}",CarGrade+1)	,labelStyle2);
		GUI.Label(new Rect(sw * 1 / 4	, sh * 3 / 10	, 0, 0 )," TopSpeed : " + CarTopSpeedXs[CarGrade]	+ " km/h"			,labelStyle3);
		GUI.Label(new Rect(sw * 1 / 4	, sh * 3.7f/ 10	, 0, 0 )," MaxTorque : " + CarMaxTorqueXs[CarGrade].ToString("N1")	+ " kgf.m"		,labelStyle3);
		
		GUI.Label(new Rect(sw * 1 / 4	, sh * 8 / 10	, 0, 0 )," Your Gold : " + totalGold	+ " G"		,labelStyle4);


		// GradeUp車関連の文字表示
		if ( CarGrade < 19 && gradeUp == false ) 
		{

			// 下段文字
			GUI.Label(new Rect(sw * 3 / 4	, sh * 1 / 10	, 0, 0 )," UpGrade Car "			,labelStyle5);
			GUI.Label(new Rect(sw * 3 / 4	, sh * 1.8f/ 10	, 0, 0 )," Grade : " + string.Format("{0:D2}",CarGrade+2)	,labelStyle2);

			// Reading at CarGrade+1 stays in range only because the enclosing check keeps CarGrade
			// below 19.
			GUI.Label(new Rect(sw * 3 / 4	, sh * 3 / 10	, 0, 0 )," TopSpeed : " + CarTopSpeedXs[CarGrade+1]	+ " km/h"			,labelStyle3);
			GUI.Label(new Rect(sw * 3 / 4	, sh * 3.7f/ 10	, 0, 0 )," MaxTorque : " + CarMaxTorqueXs[CarGrade+1].ToString("N1")	+ " kgf.m"		,labelStyle3);

			// UPに必要なお金表示
			if ( !( timer3 >= 1.2f))
			{
				GUI.Label(new Rect(sw * 3 / 4	, sh * 8 / 10	, 0, 0 )," Need Gold : " + carPriceXs[CarGrade+1]		+ " G"		,labelStyle4);
			}

		}

		//----------------------
		// ボタン表示
		//----------------------

		// メニューに戻るボタン
		if (GUI.Button(new Rect(sw * 1.5f / 6 , sh * 7 / 8 , sw / 6 , sh / 8 ), "MENU",labelStyle1)) 	
		{

			// The sound object is spawned first; GoMenu then waits 0.5 s before changing scene so
			// the sound can play.
			Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
			StartCoroutine(GoMenu());
		}


		// GradeUp車関連の文字表示
		if ( CarGrade < 19 && gradeUp == false ) 
		{
			// GRADE UPボタン
			if (GUI.Button(new Rect(sw * 3.5f / 6 , sh * 7 / 8 , sw / 6 , sh / 8 ), "GRADE UP",labelStyle1)) 	
			{

				// Worked case: at grade index 0 with 6000 gold, the price carPriceXs[1] is 5000,
				// so gold drops to 1000 and CarGrade becomes 1. With 4999 gold the else branch
				// runs instead.
				if ( CarGrade < 19 && totalGold >= carPriceXs[CarGrade+1] ) 
				{
					//Grade UP用のSEを鳴らす。
					Instantiate(pushSound, new Vector3(0, 0, 0), Quaternion.identity);
					Instantiate(fanSound, new Vector3(0, 0, 0), Quaternion.identity);

					// お金を引く
					totalGold 		-= carPriceXs[CarGrade+1];

					// Grade上げる
					CarGrade ++ ;

					// 車の見た目変更
					CarTexSet();

					// 各データ保存
					DataSet();
					
					// Gradeアップシーケンス発動
					Camera2.camera.enabled = false;
					// CarTexSet runs before DataSet so the visuals match the new grade before it
					// is saved. If the new grade is 19, CarTexSet has already disabled the camera
					// and the Update check stops re-enabling it.
					gradeUp 		= true;
				}
				else 
				{
					// Grade上げない・お金足りず
					NoMoney 	= true;
					
					// NGSEを鳴らす。
					Instantiate(booSound, new Vector3(0, 0, 0), Quaternion.identity);
				}
			}
			
			// 上記で文言変更。お金無し時。
			if ( NoMoney == true )  GUI.Label(new Rect(sw * 4.5f/ 6	, sh * 7    / 10	, 0, 0 )," Not enough Gold "		,labelStyle7);
		}


		// Q2上矢印絵画
		if ( CarGrade < 19 && gradeUp == false ) 
		{
			GUI.DrawTexture(new Rect(sw * 4 / 10 , sh * 4 / 10 , sw * 2 / 10 , sh * 2 / 10 ), yajirushi);
		}

		// GradeUp上げた時に表示される文字
		if ( gradeUp == true )  GUI.Label(new Rect(sw * 3 / 4 , sh * 5 / 10 , 0, 0 ), "GRADE UP!",labelStyle6);
		
	}



	/*
	 * メインメニューに戻るためだけのー画面遷移コルーチン
	 */
	public IEnumerator GoMenu() {

			// Push音を0.5秒だけ鳴らす
			yield return new WaitForSeconds(0.5f);
			// Loads the scene named "Menu", replacing this one.
			Application.LoadLevel("Menu");
	}


	/*
	 * 処理が同じなのでまとめて記述する
	 * 車の各データを保存する
	 */
	public void DataSet(){
		
		// データをPlayerPrefsに保存する
		PlayerPrefs.SetInt  ("BuggyRacing_CarGrade",CarGrade);													// 車のグレード番号
		// Besides the grade and gold, the stat values for the current grade are copied out of the
		// tables and stored under their own keys.
		PlayerPrefs.SetFloat  ("BuggyRacing_CarTopSpeed",CarTopSpeedXs[CarGrade]);								// 車の最大速度
		PlayerPrefs.SetFloat  ("BuggyRacing_CarMaxTorque",CarMaxTorqueXs[CarGrade]);							// 車の最大トルク
		PlayerPrefs.SetFloat  ("BuggyRacing_CarhighSpeedSteerAngel",CarhighSpeedSteerAngelXs[CarGrade]);		// ハンドルの最大角度
		PlayerPrefs.SetInt  ("BuggyRacing_CarTexNum",CarTexNumXs[CarGrade]); 									// テクスチャ番号
		PlayerPrefs.SetString  ("BuggyRacing_CarWingName",CarWingNameXs[CarGrade]); 							// ウィングタイプの番号
		PlayerPrefs.SetInt  ("BuggyRacing_totalGold",totalGold);												// 合計獲得G

	}

	/*
	 * 処理が同じなのでまとめて記述する
	 * 車の見た目（車体テクスチャとウィング）をセットする
	 */
	public void CarTexSet(){

		// ウィングは全部消す。
		car_Q1_wing_four.transform.FindChild ("wing1").gameObject.renderer.enabled = false;
		// All four wings are hidden first so that at most the one chosen below stays visible. An
		// empty wing name, as at grade indexes 0 and 1, leaves the car with no wing.
		car_Q1_wing_four.transform.FindChild ("wing2").gameObject.renderer.enabled = false;
		car_Q1_wing_four.transform.FindChild ("wing3").gameObject.renderer.enabled = false;
		// Texture numbers in CarTexNumXs are 1-based, hence the -1. Grade index 0 has texture
		// number 1, which selects car_Q1_Textures[0].
		car_Q1_wing_four.transform.FindChild ("wing4").gameObject.renderer.enabled = false;

		// 車体Material && 車種別ウィング決める

		// Q1の車体色決定
		carBody_Q1_Material.mainTexture  = car_Q1_Textures[ CarTexNumXs[CarGrade] -1];
		
		// Q1のウィング決定
		if ( CarWingNameXs[CarGrade] != "" ) car_Q1_wing_four.transform.FindChild (CarWingNameXs[CarGrade]).gameObject.renderer.enabled = true;

		
		// Q2の設定
		if ( CarGrade < 19 )
		{
			// Q2まずウィングは全部消す。
			car_Q2_wing_four.transform.FindChild ("wing1").gameObject.renderer.enabled = false;
			// The next-grade car uses the same texture array and wing names as the current car,
			// read one grade ahead.
			car_Q2_wing_four.transform.FindChild ("wing2").gameObject.renderer.enabled = false;
			car_Q2_wing_four.transform.FindChild ("wing3").gameObject.renderer.enabled = false;
			car_Q2_wing_four.transform.FindChild ("wing4").gameObject.renderer.enabled = false;

			// Q2の車体色決定
			carBody_Q2_Material.mainTexture  = car_Q1_Textures[ CarTexNumXs[CarGrade+1] -1];
			
			// Q2のウィング決定
			if ( CarWingNameXs[CarGrade+1] != "" ) car_Q2_wing_four.transform.FindChild (CarWingNameXs[CarGrade+1]).gameObject.renderer.enabled = true;

		}
		else //（MAXまできたら）Q2のウィングカメラ停止
		{
			// At grade index 19 there is no next car to show, so the view of it is switched off.
			Camera2.camera.enabled =false;
		}


	}

}
