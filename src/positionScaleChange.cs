/*
 * Shrinks the object as its world position passes maxPosition or minPosition on one axis. It
 * broadcasts a matching alpha through setRendererAlpha to receivers on this object and its
 * children. Update calls FadeView before rescaling, so the alpha follows the scale set in the
 * previous frame.
 */
using UnityEngine;

public class positionScaleChange : MonoBehaviour {
	public Vector3 startScale = new Vector3(1, 1, 1);
	public float distance = 1; // どのくらいの距離をちぢめるのか
	public float changeScale = 0.5f;
	public float maxPosition;
	public float minPosition;
	public bool movePosX;

	

	Vector3 StartPosition;
	public GameObject[] obj;
	public Renderer[] objRenderer;
	public float mAlpha;
	
	void Start () {
		StartPosition = transform.localPosition; // localPositionで登録する（マウスの誤差を防ぐため）
		FadeView();

	}
	
	/// <summary>
	/// If the other axis has moved since the last check, its value is recorded and the alpha update
	/// is skipped until a frame in which it stays still.
	/// </summary>
	void FadeView(){
		float alpha = 1;
		if(movePosX){
			if(transform.localPosition.y != StartPosition.y){
				StartPosition.y = transform.localPosition.y;
				return;
			}
		}else{
			
			if(transform.localPosition.x != StartPosition.x){
				StartPosition.x = transform.localPosition.x;
				return;
			}
		}
		
		
		// ちぢめる度合いを求める
		alpha = 1-(startScale.x - transform.localScale.x) *(1/changeScale);

		// Alpha falls as the scale drops: startScale.x 1, a scale of 0.75 and changeScale 0.5 give
		// 1 - 0.25 × 2 = 0.5. The broadcast is sent only when this value changes.
		if(mAlpha != alpha){
			mAlpha = alpha;
			gameObject.BroadcastMessage("setRendererAlpha",alpha,SendMessageOptions.DontRequireReceiver);
		}
		
	
	}
	
	void Update () {

		FadeView();

		
	
		float changeNum = 0;
		Vector3 checkScalePosition = new Vector3(0,0,0);
		
		if(movePosX){
			
			if( transform.position.x > maxPosition ){
				changeNum += transform.position.x - maxPosition;
				 checkScalePosition = new Vector3(transform.position.x - maxPosition,0,0);
			}else if(transform.position.x < minPosition){
				changeNum = minPosition-transform.position.x;
				checkScalePosition = new Vector3(transform.position.x - minPosition,0,0);
			}

			
		}else{
			if( transform.position.y > maxPosition ){
				changeNum = transform.position.y - maxPosition;
				checkScalePosition = new Vector3(0,transform.position.y - maxPosition,0);
			}else if(transform.position.y < minPosition){
				changeNum = minPosition-transform.position.y;
				checkScalePosition = new Vector3(0,transform.position.y - minPosition,0);
			}
		}
		
		// With maxPosition 2, x at 2.6 and distance 1, changeNum is 0.6, which is clamped to
		// changeScale 0.5, so the scale becomes half of startScale.
		changeNum = changeNum/distance; // マウスの移動量をidstanceで分割して戻す

		if(changeNum < 0)changeNum  = 0;
		
		else if(changeNum > changeScale)changeNum = changeScale;

		transform.localScale =  startScale - startScale * changeNum;
	}
}
