/*
 * Drives a pinch zoom on targetObj. One-finger touches are tracked as drag or tap, and a tap with
 * no drag calls Tap. When two fingers both hit this object, each joint move multiplies scaleNow by
 * the ratio of finger distances. flexibleMove is disabled during two-finger touches and enabled
 * again when none remain.
 */
using UnityEngine;

public class PinchCtrl : TouchCtrl
{
	
	public GameObject targetObj;// ピンチ操作で拡大・縮小するオブジェクト
	public FlexibleMove flexibleMove;
	
	private const float SCALE_MAX = 1.5f;// 拡大の限界量
	private const float SCALE_MIN = 0.3f;// 縮小の限界量
	public float adjustValue = 0.5f;// ピンチの影響度合い
	
	private Vector3 original;// タップ位置
	private bool isDragging, isDragged, isPinched;

	public float ZOOM_SPEED = 200;
	
	public float scaleValue;
	public float interval;
	public float scaleNow = 1.0f;
	
	
	/// <summary>
	/// Every scale is this base times scaleNow, so scaleNow 1 gives 0.7 on each axis.
	/// </summary>
	private Vector3 defaultScale = new Vector3(0.7f,0.7f,0.7f);

	void Update()
	{	
		if (Input.touchCount == 1 && !isPinched)// ドラッグ操作
			if (Input.touches[0].phase == TouchPhase.Moved)// ドラッグ開始
			{
				isDragging = true;// ドラッグ開始の判断
				isDragged = true;// まだタップ可能
			}
			else
			{
				isDragging = false;// ドラッグ終了の判断
				
				// タップ
				if (Input.touches[0].phase == TouchPhase.Ended)
					if (!isDragged)
				{
					Tap(Input.mousePosition);
				}
				else isDragged = false;
			}
		else if (Input.touchCount == 0)
		{
			isPinched = false;
			if(flexibleMove != null)flexibleMove.enabled = true;
		}
		
		if (Input.touchCount == 2)// ピンチ操作
		{	
			if(flexibleMove != null)flexibleMove.enabled = false;
			
			bool[] flgMultiTap = new bool[2];
			
			//touch[0]取得
			GameObject mActObj = getTouchGameObject(_ActionCamera,0);
			if((gameObject == mActObj) && (gameObject.name == mActObj.name) ) {
				flgMultiTap[0] = true;
			}else{
				flgMultiTap[1] = false;
			}
			
			//touch[1]取得
			mActObj = getTouchGameObject(_ActionCamera,1);
			if((gameObject == mActObj) && (gameObject.name == mActObj.name) ) {
				flgMultiTap[1] = true;
			}else{
				flgMultiTap[1] = false;
			}
			
			
			if(flgMultiTap[0]==true && flgMultiTap[1]==true){
			
				if (Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began)
				{
					// The start distance is taken when either finger begins. Later scaling is the
					// ratio to the distance of the previous move.
					interval = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
					isPinched = true;
				}
			
				if (Input.touches[0].phase == TouchPhase.Moved && Input.touches[1].phase == TouchPhase.Moved)
				{
					// Both fingers must have begun on the object first, or interval would be
					// stale.
					if (!isPinched) { return;}
					
					float length = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);

					//scaleValueに今の距離÷元の距離　という計算で増減値を
					scaleValue = (length / interval);
					
					// Distance 100 to 120 gives 1.2, so a scaleNow of 1 gives 1.2 and a localScale
					// of 0.84; interval then becomes 120.
					changeScale(scaleValue);
					interval = length;
				}
				
				
			}
			
		} else if (isDragging)
		{// ドラッグ中
		}
	}

	void Tap(Vector3 point)
	{
		// Multiplying by 1 re-applies the current scaleNow, clamped.
		changeScale(1);	
	}


	void changeScale(float value) {
			
			// The ratio is relative, so it compounds with the scale already reached.
			value *= scaleNow;
			
			// The range is 0.5 to 1.5, so localScale stays between 0.35 and 1.05.
			if (value <= 0.5f) {
				value = 0.5f;
			
			} else if (value >= SCALE_MAX) {
				value = SCALE_MAX;
			}
			
			Vector3 vec = defaultScale;
		
			vec *= value;
			
			targetObj.transform.localScale = vec;
			
			
			//次のscaleNowに現在の値を格納する
			scaleNow = value;
	}
}
