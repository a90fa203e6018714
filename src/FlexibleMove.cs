/*
 * Lets the user drag an object with the mouse, optionally clamped to a box around CENTER_POS and
 * optionally tweened back to CENTER_POS on release. Each frame moveSelf checks press, hold and
 * release in turn. A press stores the offset from the cursor, a hold moves the target by that
 * offset, and a release starts the return.
 */
using UnityEngine;

public class FlexibleMove : TouchCtrl
{
	// -----------------------------------------------------------------------------
	Vector3 offset;
	public GameObject _TargetObject;
	readonly Vector3 CENTER_POS = new Vector3(-5,-2.5f,1);
	public float MARGIN_WIDTH = 2;
	public float MARGIN_HEIGHT = 2;
	public bool isAutoBackToCenter;
	public bool isLimitMoveArea;
	private float backTime = 0.3f;
	bool isNarrowScreen;
	Vector3 startPosition;
	
	void Start()
	{
		base.Start ();
		
		if(_TargetObject == null){
			_TargetObject = gameObject;
		}		
		
		if(_ActionCamera == null){
			_ActionCamera = Camera.main;
		}
		
		// mDefaultScale is read from the target after the fallback to this object, so it reflects
		// whichever object will move.
		mDefaultScale = _TargetObject.transform.localScale;
		
		if (isNarrowScreen) {
			MARGIN_WIDTH = 1.5f;
		}
	}	

	void Update() 
	{
		moveSelf();
	}
	
	
	void moveSelf()
	{
		// クリックされた場合の動作
		if (Input.GetMouseButtonDown(0))
		{
			// クリックされたオブジェクトの判別
			GameObject obj = getTouchGameObject (_ActionCamera);
			
			// クリックされたオブジェクトがこのスクリプトがアタッチされたオブジェクトか判定。
			if (gameObject == obj && gameObject.name == obj.name){
				// オブジェクトの座標からマウスの座標を引いた値を求める
				// マウスのz座標はカメラからの距離
				offset = _TargetObject.transform.position - _ActionCamera.ScreenToWorldPoint(Input.mousePosition);
			}					
		}
		
		// ドラッグされている場合の動作
		if (Input.GetMouseButton(0))
		{
			// ドラッグされたオブジェクトの判別
			GameObject obj = getTouchGameObject (_ActionCamera);
			
			// クリックされたオブジェクトがこのスクリプトがアタッチされたオブジェクトか判定。
			if (gameObject == obj && gameObject.name == obj.name){
				// The target moves only on frames where the hit object is still this one, so a
				// cursor that slips off it stops the drag. The hit test uses this object even when
				// _TargetObject is a different one.
				move(_ActionCamera.ScreenToWorldPoint(Input.mousePosition));
			}	
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			// ドラッグされたオブジェクトの判別
			GameObject obj = getTouchGameObject (_ActionCamera);
			
			// リリースされたオブジェクトがこのスクリプトがアタッチされたオブジェクトか判定。
			if (gameObject == obj && gameObject.name == obj.name){
				Vector3 mousePosition = Input.mousePosition;
				mousePosition.z = 10f;
				BackToCenter();	
			}
		}
	}
	
	void BackToCenter()
	{
		if(isAutoBackToCenter == true){
			iTween.MoveTo(_TargetObject, iTween.Hash("position",CENTER_POS,"time",backTime,"easetype",iTween.EaseType.easeOutBack));
		}
	}
	
	void move(Vector3 pPosition)
	{
		// Both z values are set to 1, so the sum always ends with z 2, whatever the camera depth.
		pPosition.z = 1;
		offset.z = 1;
		
		Vector3 positionAdd = pPosition + offset;
		
		if( isLimitMoveArea == true){
			// With CENTER_POS (-5, -2.5) and margins of 2, x is held within -7 to -3 and y within
			// -4.5 to -0.5; for example x -2 gives a width of 3 and is clamped to -3.
			float width = positionAdd.x - CENTER_POS.x;
			if(width >= MARGIN_WIDTH){
				positionAdd.x = CENTER_POS.x + MARGIN_WIDTH;
			}else if(width <= -MARGIN_WIDTH){
				positionAdd.x = CENTER_POS.x - MARGIN_WIDTH;
			}
			
			float height = positionAdd.y - CENTER_POS.y;
			if(height >= MARGIN_HEIGHT){
				positionAdd.y = CENTER_POS.y + MARGIN_HEIGHT;
			}else if(height <= -MARGIN_HEIGHT){
				positionAdd.y = CENTER_POS.y - MARGIN_HEIGHT;
			}			
		}
		
		_TargetObject.transform.position = positionAdd;
	}
}
