/*
 * Moves a tap marker from one target to another, then removes it. setTargets places it just in
 * front of the first target and parents it there. Once timer reaches 1.5 s, it shrinks to zero
 * while moving in front of the second target over 0.8 s, then destroys itself.
 */
using UnityEngine;

public class tapToSkillAnimation : MonoBehaviour {

	// Tappを最初に移動する対象
	public GameObject _firstTarget;
	// Tappを次に動かす対象
	public GameObject _secondTarget;

	// ターゲットの前に移動するための変数
	private Vector3 firstTargetPosition;
	private Vector3 secondTargetPosition;
	private bool isFirstStep;
	// 時間管理
	private float timer;
	private float firstStepTime = 1.5f;
	// 各ステップでの時間
	private float moveTime = .8f;

	public void setTargets (GameObject pFirstObj,GameObject pSecondObj){

	// それぞれのターゲットを指定
		_firstTarget = pFirstObj;
		_secondTarget = pSecondObj;

	// 最初の対象の前の座標に動かす
		transform.position = getFrontPositionOf (_firstTarget);

                // 親子付けするこれでオブジェクトが動いても追尾できるはず
                transform.parent = _firstTarget.transform;
		// 第一ステップ開始時
		isFirstStep = true;
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Offsets 0.5 right and 1 unit lower on z, e.g. a target at (2, 1, 0) gives (2.5, 1, -1).
	/// </summary>
	private Vector3 getFrontPositionOf(GameObject pObj){
		// 指定されたオブジェクトの位置を取得
		Vector3 pos = pObj.transform.position;

		// 少しずらした手前の位置
		return new Vector3( pos.x + 0.5f, pos.y, pos.z - 1.0f);
	}

	private void checkStage(){
		// The timer runs from the first Update, not from setTargets, so a later setTargets call
		// can reach the second step sooner.
		timer += Time.deltaTime;
		//　ターゲットが変更された瞬間（timer後）．
		if(timer >= (firstStepTime) && isFirstStep){
			isFirstStep = false;
			iTween.ScaleTo(gameObject,iTween.Hash("scale",0.0f,"time",moveTime));
			// oncomplete names destroySelf as a string, so that method name must stay as it is.
			iTween.MoveTo(gameObject,iTween.Hash("position",getFrontPositionOf(_secondTarget),"time",moveTime,"oncomplete","destroySelf"));
			return;
		}


	}

	private void destroySelf(){
		Object.Destroy(gameObject);
	}

	// Update is called once per frame
	void Update () {
		checkStage();
	
	}
}
