/*
 * Drags an object along one local axis, following the mouse from a start recorded in
 * actiondragStart or dragStart; it moves along x when type is 0 and along y otherwise. Each press
 * starts two timers: flickCheck marks an early release as a flick, and longTapCheck fires a long
 * tap if the object has not moved. On release, Update snaps to a multiple of distance, glides on
 * after a flick, reports LongTapEnd or ends the drag. Results go to the parent through
 * SendMessage.
 */
using UnityEngine;
using System.Collections;

public class ScrollObjCtrl : MonoBehaviour {

	public bool DragFlg; // ドラッグフラグ

	Vector3 TapPosition; // 現在のカメラの位置
	Vector3 TapdPosition; // はじめのカメラの位置
	float count; // タッチのカウント
	public bool usedLongTapFlg = true;
	bool flickFlg;

	
	
	Vector3 StartPosition; // タッチした時のオブジェクトの位置

	public int type;
	
	bool longTapFlg;
	public float scrollMax;
	public float scrollMin;
	public GameObject MaxScrollObj;
	public GameObject MinScrollObj;
	public float autoMovePosition; // itweenで動かす場所のポジション
	public bool directionType = true;
	public float distance;
	public bool SetScroolFlg; // 強制的に中央に移動するか
	public static bool scroolFlg;  // スクロールを動かしたか
	bool touchflg; // スクロールを動かしたか
	string moveLineStr; 
	public int num;

	/// <summary>
	/// Unlike dragStart, this resets the static scroolFlg and waits only 0.3 s, not 0.7 s, for a
	/// long tap.
	/// </summary>
	public void actiondragStart(){
		scroolFlg = false;
		touchflg = true;

		iTween.Stop(gameObject);
		DragFlg = true;
		
		TapdPosition = Camera.main.WorldToScreenPoint(transform.position); // オブジェクト座標を画面座標に変換し、Vector3で受けとる。（この際、オブジェクト座標のｚは変わらない。）
		TapdPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, TapdPosition.z)); // ↑で変換したオブジェクト座標のｚの値を活かし、マウスのクリック座標の変換を行う。マウスのクリック座標は本来の値のｚは常に０にあり、オブジェクト座標の変換が正常に出来ないため。
		
		StartPosition = gameObject.transform.localPosition;
		
		StartCoroutine ("flickCheck", 0.2f);
		if(usedLongTapFlg)StartCoroutine ("longTapCheck", 0.3f);
	}
	public void dragStart(){
		
		
		touchflg = true;
 		iTween.Stop(gameObject);
		DragFlg = true;
		
		TapdPosition = Camera.main.WorldToScreenPoint(transform.position); // オブジェクト座標を画面座標に変換し、Vector3で受けとる。（この際、オブジェクト座標のｚは変わらない。）
		TapdPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, TapdPosition.z)); // ↑で変換したオブジェクト座標のｚの値を活かし、マウスのクリック座標の変換を行う。マウスのクリック座標は本来の値のｚは常に０にあり、オブジェクト座標の変換が正常に出来ないため。
		
		StartPosition = gameObject.transform.localPosition;
		
		StartCoroutine ("flickCheck", 0.2f);
		if(usedLongTapFlg)StartCoroutine ("longTapCheck", 0.7f);
	}
	
	IEnumerator flickCheck(float time){
		flickFlg = true;
		yield return new WaitForSeconds(time);
		flickFlg = false;
	}
	
	/// <summary>
	/// Movement past 0.5 in Update clears longTapFlg, and a release stops this coroutine, so the
	/// long tap fires only for a press held still past the wait.
	/// </summary>
	IEnumerator longTapCheck(float time){
		longTapFlg = true;
		yield return new WaitForSeconds(time);
		if(longTapFlg){
			DragFlg = false;
			LongTap();
		}
	}
	
	void LongTap(){

		if(MaxScrollObj != null) MaxScrollObj.SetActive(false);
		if(MinScrollObj != null) MinScrollObj.SetActive(false);
		transform.parent.SendMessage("LongTap",gameObject,SendMessageOptions.DontRequireReceiver);

	}

	void dragEnd(){
		
		if(MaxScrollObj != null) MaxScrollObj.SetActive(false);
		if(MinScrollObj != null) MinScrollObj.SetActive(false);
		DragFlg = false;
	
	
		transform.parent.SendMessage("ScrollEnd",SendMessageOptions.DontRequireReceiver);

	}
	

	

	
	void Update(){


		// タッチしていたら指に追従して移動する
		if(DragFlg && touchflg){
			
			TapPosition  = Camera.main.WorldToScreenPoint(transform.position); // オブジェクト座標を画面座標に変換し、Vector3で受けとる。（この際、オブジェクト座標のｚは変わらない。）
			TapPosition  = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, TapdPosition.z)); // ↑で変換したオブジェクト座標のｚの値を活かし、マウスのクリック座標の変換を行う。マウスのクリック座標は本来の値のｚは常に０にあり、オブジェクト座標の変換が正常に出来ないため。
			float num = 0;
			float defNum = 0;
			if(type == 0){ // x軸にスライドする場合		
				num = gameObject.transform.localPosition.x ;
				defNum = StartPosition.x;
				moveLineStr = "x";
				gameObject.transform.localPosition = new Vector3(TapPosition.x - TapdPosition.x+defNum ,0,0); // 現在のカメラの位置から、はじめのカメラの位置を引き、さらにStartPositionを足すことにより、ドラッグ＆ドロップの完成
				// The target is twice the drag offset past the start: a start x of 1 and a drag of
				// 0.5 put the object at 1.5 and autoMovePosition at 2, the target after a flick.
				autoMovePosition = (TapPosition.x - TapdPosition.x)*2+defNum;
				
				
			}else{ // y軸にスライドする場合
				num = gameObject.transform.localPosition.y;
				defNum = StartPosition.y;
				moveLineStr = "y";
				autoMovePosition = (TapPosition.y - TapdPosition.y)*2+defNum;
				gameObject.transform.localPosition = new Vector3(0 ,TapPosition.y - TapdPosition.y+defNum,0); // 現在のカメラの位置から、はじめのカメラの位置を引き、さらにStartPositionを足すことにより、ドラッグ＆ドロップの完成
			}

			// num is the position before this frame's move, so this test lags one frame behind the
			// pointer.
			if(Mathf.Abs(num-defNum) > 0.5f ){
				longTapFlg = false;
			}

			checkIconView(num);

		}
		
		// Because touchflg is cleared right here, this release block runs only once per drag.
		if (!Input.GetMouseButton (0) && touchflg) {

			touchflg = false;
			StopCoroutine("longTapCheck");
			if(SetScroolFlg){

				if(flickFlg){

					// フリックした場合ばポジションを計算しない
				}else if(type == 0){
					autoMovePosition = gameObject.transform.localPosition.x;
					checkAutoPosition();

				}else{
					autoMovePosition = gameObject.transform.localPosition.y;
					 checkAutoPosition();
				}

				if(moveLineStr != null){
					checkMovePosition(moveLineStr);
				}

			}else{
				
				if(flickFlg){

					DragFlg = false;
					// DragFlg is cleared first so Update stops following the pointer while the
					// tween glides for 0.3 s and then calls dragEnd.
					iTween.MoveTo
						(
							gameObject,iTween.Hash(moveLineStr,autoMovePosition , "time" ,0.3f,"onComplete","dragEnd","easetype",iTween.EaseType.linear,"islocal",true)
						);


					flickFlg = false;
				}else if(longTapFlg){

					transform.parent.SendMessage("LongTapEnd",SendMessageOptions.DontRequireReceiver);

				}else{
					dragEnd();
				}
			}
		}
	}

	void checkAutoPosition(){
	
		float t = 0;
		if(type == 0){
		
			
			if(StartPosition.x+distance > TapPosition.x || StartPosition.x-distance < TapPosition.x){
				scroolFlg = true;
			}

		}else{
		
			if(StartPosition.y+distance > TapPosition.y || StartPosition.y-distance < TapPosition.y){
				scroolFlg = true;
			}
		
		}
	}

	/// <summary>
	/// Values outside the range go to the nearer bound; otherwise the value is rounded to a
	/// multiple of distance. With distance 2 and a value of 5.2, num is 2, the remainder 1.2
	/// exceeds 1, and directionType true makes num 3, for a target of 6. For -5.2 the same steps
	/// give num -1 and a target of -2. The (int) cast truncates toward zero and writes the public
	/// num field.
	/// </summary>
	void checkMovePosition(string moveLine){
		float table = 0;
		if(scrollMax < autoMovePosition){
			table = scrollMax;
		}else if(scrollMin > autoMovePosition){
			table = scrollMin;
		
		}else{

			num = (int)(autoMovePosition/distance);
			float t = autoMovePosition - distance*num;
			
			if(Mathf.Abs(t) > distance/2){
				
				if(directionType){
					num += 1;
				}else{
					num -= 1;
				}
			}

			table = distance*num ;
		}

		
		if(table < scrollMin){
			table = scrollMin;
		}else if(table > scrollMax){
			table = scrollMax;
		}

		iTween.MoveTo
			(
				gameObject,iTween.Hash(moveLine,table , "time" ,0.1f,"onComplete","dragEnd","easetype",iTween.EaseType.linear,"islocal",true)
				 );
		
	}

	/// <summary>
	/// MaxScrollObj shows while the position is below scrollMax, and MinScrollObj shows while it is
	/// above scrollMin.
	/// </summary>
	void checkIconView(float position){

		if(MaxScrollObj != null){

			if(scrollMax > position){
				MaxScrollObj.SetActive(true);
			}else{
				MaxScrollObj.SetActive(false);
			}
		}
		
		if(MinScrollObj != null){
			
			if(scrollMin < position){
				MinScrollObj.SetActive(true);
			}else{
				MinScrollObj.SetActive(false);
			}
		}
		
		
	}


}
