/*
 * Links a vertical slide bar to a scrolling object in both directions. While dragging, LateUpdate
 * moves the bar with the pointer, clamps it to the bar range and places the object at the matching
 * fraction of its own range. Otherwise it places the bar from the object's current position.
 * actionslideSide starts a drag and stores the pointer offset, and releasing the mouse button ends
 * it.
 */
using UnityEngine;

public class SlideScrollCtrl : MonoBehaviour {
	
	public float BAR_MAX_POS; //下
	public float BAR_MIN_POS; //上
	private float BAR_MOVABLE_DISTANCE;	//移動可能距離
	
	public float OBJ_SCROLL_MAX; //スクロールするやつのY位置　小
	public float OBJ_SCROLL_MIN; //スクロールするやつのY位置　大
	
	public GameObject scrollObj; //スクロールするやつ
	public bool mDragFlg; //ドラッグしているか
	
	public float mPercent;
	
	private Vector3 mOffsetPosition; //汎用
	private Vector3 mTouchPosition; //汎用

	// Use this for initialization
	void Start () {
		BAR_MOVABLE_DISTANCE = BAR_MAX_POS - BAR_MIN_POS;
		
		//初期位置は上スタート
		Vector3 thisPos = this.transform.localPosition;
		// The bar starts at BAR_MAX_POS, which moveObjPosition maps to fraction 0.
		thisPos.y = BAR_MAX_POS;
		this.transform.localPosition = thisPos;
		Debug.Log("BAR_MOVABLE_DISTANCE:" +BAR_MOVABLE_DISTANCE + "\nNowPosition:" + this.transform.position);
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		if (mDragFlg) {
			moveBar();
			moveObjPosition();
		} else {
			setBarPosition();
		}
		
		// Checked after moving, so the frame of release still applies the drag.
		if(Input.GetMouseButtonUp(0)){
			mDragFlg = false;
		}
	}
	
	/// <summary>
	/// スライドバーの動作開始
	/// </summary>
	private void actionslideSide() {
		mDragFlg = true;
		//タッチしたバーとの位置計算
		mOffsetPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition) - this.transform.position;
	}

	/// <summary>
	/// スライドバーの移動
	/// </summary>
	public void moveBar() {
		//タッチした位置に移動させる
		Vector3 movePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		// Subtracting the stored offset keeps the grabbed point under the pointer instead of
		// snapping the bar's origin to it.
		movePos.y -=mOffsetPosition.y;
		Debug.Log ("movePos:" + movePos);
		
		this.transform.position = new Vector3(this.transform.position.x,movePos.y,this.transform.position.z);
		
		Debug.Log ("thisPos:" + this.transform.position);
		
		//移動範囲制限
		if(this.transform.position.y  > BAR_MAX_POS){
			this.transform.position = new Vector3(this.transform.position.x,BAR_MAX_POS,this.transform.position.z);
		} else if(this.transform.position.y < BAR_MIN_POS){
			this.transform.position = new Vector3(this.transform.position.x,BAR_MIN_POS,this.transform.position.z);
		}
	}
	
	/// <summary>
	/// リスト表示が変更した場合に実行
	/// </summary>
	public void setBarPosition(){
		float mTotalDistance = OBJ_SCROLL_MAX - OBJ_SCROLL_MIN;
		
		// Fraction of the object's travel: e.g. with MAX 10 and MIN 0, an object at 5 gives 0.5
		// and places the bar at BAR_MIN_POS plus half the bar distance.
		float mDistance = OBJ_SCROLL_MAX - scrollObj.transform.position.y;
		if (mDistance == 0) {
			mPercent = 0;
		} else {
			mPercent = mDistance/mTotalDistance;
		}
		
		mDistance = mPercent * BAR_MOVABLE_DISTANCE;
		
		this.transform.position = new Vector3(this.transform.position.x,mDistance+BAR_MIN_POS,this.transform.position.z);
		
		
		
	}
	
	/// <summary>
	/// スライドバー移動させた時の処理
	/// </summary>
	public void moveObjPosition(){
		
		float mTotalDistance = OBJ_SCROLL_MAX - OBJ_SCROLL_MIN;
		
		// Measured from BAR_MAX_POS: e.g. a bar range of 0 to 4 with the bar at 1 gives 0.75,
		// placing the object at OBJ_SCROLL_MIN plus 0.75 of its range. setBarPosition is the
		// inverse mapping.
		float mDistance = BAR_MAX_POS - this.transform.position.y;
		if (mDistance == 0) {
			mPercent = 0;
		} else {
			mPercent = mDistance/BAR_MOVABLE_DISTANCE;
		}
		
		mDistance = mPercent * mTotalDistance;
		
		scrollObj.transform.position = new Vector3(scrollObj.transform.position.x,mDistance+OBJ_SCROLL_MIN,scrollObj.transform.position.z);
		
		
	}
	
	
}
