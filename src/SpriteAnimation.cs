/*
 * Steps a SpriteRenderer through a sprite array, optionally looping, and notifies a callback
 * object when the last frame ends and when chosen frame indices are reached.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour {

	public SpriteRenderer mSprite;
	public Sprite[] ImageSprite;
	public  float speed;//アニメーションスピード
	private float timing = 0f;//アニメーション用の時間
	public bool  AnimationFlgl;//アニメーションのフラグ
	public bool AnimationLoopFlg;//アニメーションのループするかどうかのフラグ
	public GameObject CallBackObj;
	public int count;//アニメーションのコマカウント
	public int[] TargetCount;
	public GameObject[] TargetObj;//callBackするオブジェクト
	public Texture2D test;
	
	public void setSprite(Sprite[] _sprite){
		ImageSprite = _sprite;
	}

	void Update () {
		if (AnimationFlgl) {
			if(ImageSprite!=null && mSprite!=null ){
				// A frame advances once timing passes 1, and timing then restarts from 0, so speed
				// 10 steps about every 0.1 s.
				timing+=(Time.deltaTime*speed);
				if(timing>1){
					timing=0;
					count++;
					if(count>=ImageSprite.Length){
						// OnCompleteAnimation goes to CallBackObj when it is set, otherwise to
						// this object.
						if(CallBackObj==null){
							gameObject.SendMessage("OnCompleteAnimation",gameObject,SendMessageOptions.DontRequireReceiver);
						}else{
							CallBackObj.SendMessage("OnCompleteAnimation",gameObject,SendMessageOptions.DontRequireReceiver);
						}
						// Without looping the animation stops on frame 0; with looping it restarts
						// there.
						if(!AnimationLoopFlg){
							count=0;
							AnimationFlgl=false;
						}else{
							count=0;
						}
					}
					// TargetCount[i] names a frame index; reaching it sends TargetObj[i] as
					// TargetAnimationCount, so both arrays must be assigned.
					for(int i=0;i<TargetCount.Length;i++){
						if(TargetCount[i]==count){
							if(TargetObj.Length>i&&TargetObj[i]!=null){
								(CallBackObj!=null?CallBackObj:gameObject).SendMessage("TargetAnimationCount",TargetObj[i],SendMessageOptions.DontRequireReceiver);
							}
						}
					}
				}
				mSprite.sprite= ImageSprite[count];
			}
		}
	}
}
