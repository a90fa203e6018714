/*
 * Makes a sprite squash and stretch in a loop: while isMoving is set, each frame widens and
 * flattens the sprite, or the reverse, and the direction switches every 0.8 seconds.
 * setAnimationSprite swaps in a new target and starts the motion.
 */
using UnityEngine;

public class MonsterMotionCtrl : MonoBehaviour {

	public SpriteRenderer _spriteObj;

	public bool isMoving = false;

	private float small = 0.8f;
	private float large = 1.2f;
	
	private Vector2 defaultScale;
	
	private bool isChangingSizeVertical;	
	
	private float changingTimer;
	private float moveTime = 0.8f;

	void Start () {
		// Captured once in Start and read only by checkScale.
		defaultScale = _spriteObj.transform.localScale;
	}
	
	void Update () {
		if(isMoving){
			move();
		}
	}
	public void setAnimationSprite(SpriteRenderer pSpriteRenderer){
		_spriteObj = pSpriteRenderer;
		isMoving = true;
	}

	void move() {
		
		if (isChangingSizeVertical) {			
			// With 0.2, x grows by 0.1 per second and y shrinks by 0.06 per second, so one
			// 0.8-second phase changes x by about +0.08 and y by about -0.048. The next phase
			// reverses this.
			_spriteObj.transform.localScale = changeSize(_spriteObj.transform.localScale, 0.2f);

		} else {
			_spriteObj.transform.localScale = changeSize(_spriteObj.transform.localScale, -0.2f);

		}
		changingTimer += Time.deltaTime;
		// Resetting to 0 drops any time past 0.8 seconds, so each phase lasts slightly longer than
		// moveTime.
		if (changingTimer >= moveTime) {
			isChangingSizeVertical = change(isChangingSizeVertical);
			changingTimer =0;
		}
	}
	
	bool checkScale(Transform pTransform, bool pFlg){
		if (pTransform.localScale.x >= defaultScale.x * large) {
			return true;
		}
		return false;
	}
	
	Vector3 changeSize(Vector3 pScale, float pValue = 1){
		pScale = new Vector3(pScale.x + Time.deltaTime* pValue*0.5f, pScale.y+ Time.deltaTime* -pValue*0.3f, pScale.z);
		return pScale;
	}
	
	/// <summary>
	/// Returns the opposite of flg.
	/// </summary>
	bool change(bool flg){
		if (flg) {
			return false;
		} 
		return true;
	}
}
