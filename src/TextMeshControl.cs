/*
 * Animates a TextMesh counting up from a start number to an end number. ChangeNumTextAnimation
 * sets the range, step and interval, and Update advances the shown number by one step per elapsed
 * interval until it passes the end, then shows the end value.
 */
using UnityEngine;

public class TextMeshControl : MonoBehaviour {

	private TextMesh mTextMesh;

	private bool isChangeNumAnimation = false;
	private int changeNum = 0;
	private int startChangeNum = 0;
	private int endChangeNum = 0;
	private float changeNumTime = 0;
	private float changeNumTimeInterval = 0.01f;
	private int changeNumTimeUpValue = 1;

	// Use this for initialization
	void Awake () {
		mTextMesh = GetComponent<TextMesh> ();
	}

	
	// Update is called once per frame
	void Update () {
	
		if (isChangeNumAnimation) {
			if (changeNum == startChangeNum) {
				mTextMesh.text = changeNum.ToString ();

			}

			changeNumTime += Time.deltaTime;

			if (changeNumTime > changeNumTimeInterval) {
				mTextMesh.text = changeNum.ToString ();

				changeNum += changeNumTimeUpValue;

				changeNumTime = 0;

				// The last step can overshoot, so the end value is written explicitly.
				if (changeNum > endChangeNum) {
					mTextMesh.text = endChangeNum.ToString ();
					isChangeNumAnimation = false;
				}
			}
		}
	}


	/// <summary>
	/// 数値を変えるアニメーション起動
	/// </summary>
	/// <param name="startNum">Start number.</param>
	/// <param name="endNum">End number.</param>
	/// <param name="updateTime">Update time.</param>
	public void ChangeNumTextAnimation(int endNum, float updateTime =1,int startNum = 0){
		isChangeNumAnimation = true;

		startChangeNum = startNum;
		endChangeNum = endNum;
		changeNum = startChangeNum;

		// Both values are divided by Application.targetFrameRate; e.g. 0 to 100 over 1 at 60 gives
		// an interval of 0.01/60 and a step of 100/60, which is 1 in integer division.
		changeNumTimeInterval = updateTime / (endChangeNum - startChangeNum);
		changeNumTimeInterval/= Application.targetFrameRate;

		changeNumTimeUpValue = (int)((endChangeNum - startChangeNum) / updateTime);
		changeNumTimeUpValue /= Application.targetFrameRate;

		// Keeping the step at 1 or more means the count always moves up.
		if (changeNumTimeUpValue < 1) {
			changeNumTimeUpValue = 1;
		}

	}

}
