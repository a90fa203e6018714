/*
 * Shows one child of girls at a time and switches to the next child every ten seconds, starting
 * over after the last.
 */
using UnityEngine;

public class DownLoadViewSdAnimationCtrl : MonoBehaviour
{
		public GameObject girls;
		int mGirlNum;
		float mTimer;

		void Start ()
		{
				changeObject ();
		}

		void Update ()
		{
				mTimer += Time.deltaTime;
				if (mTimer >= 10f) {
						changeObject ();
						mTimer = 0f;
				}
		}

		public void changeObject ()
		{
				// The wrap check comes before the loop, so with three children mGirlNum shows 0,
				// 1, 2. The 3 left by the last call becomes 0 on the next call.
				if (mGirlNum >= girls.transform.childCount) {
						mGirlNum = 0;
				}

				for (int i = 0; i < girls.transform.childCount; i++) {
						if (i == mGirlNum) {
								girls.transform.GetChild (i).gameObject.SetActive (true);
						} else {
								girls.transform.GetChild (i).gameObject.SetActive (false);
						}
				}
				mGirlNum++;
		}
}
