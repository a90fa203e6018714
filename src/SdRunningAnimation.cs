/*
 * Animates a running character whose pace rises with flicks. mSpeed is a frame interval in
 * seconds: each flick lowers it by 0.05, down to 0.1. Each frame it drifts back up by 0.1 per
 * second, up to 0.5. The same value sets the sprite frame time and the cylinder speed SPEED_MIN /
 * mSpeed, which ranges from 1 to 5. At or below 0.15, hurry sprites, sweat and the Fukidashi
 * object are shown.
 */
using UnityEngine;

public class SdRunningAnimation : MonoBehaviour
{
		public Sprite[] Sd_Normal;
		public Sprite[] Sd_Hurry;
		public Sprite[] Icon_sweat;

		public SpriteRenderer mBase;
		public SpriteRenderer mSweat;

		public rotating Cylinder;
		public GameObject Fukidashi;

		public bool mIsHurry = false;
		float mTimer = 0f;
		int mFrame = 0;
		float mHurryValue = 0.15f;
		public float mSpeed = 0.5f;
		float SPEED_MIN = 0.5f;
		float AUTO_FIX_SPEED = 0.1f;
		float FLICK_ADD_SPEED_VALUE = 0.05f;
		/// <summary>
		/// This is the lower bound on mSpeed, so it sets the fastest pace.
		/// </summary>
		float SPEED_MAX = 0.1f;
		public float mChangeTime = 0.2f;

		void Start ()
		{
				if (Cylinder == null) {
						Cylinder = GameObject.Find ("Cylinder").GetComponent<rotating> ();
				}
				if (Fukidashi == null) {
						Fukidashi = GameObject.Find ("Fukidashi");
				}
				// mSweat is always looked up by child name, which replaces any value set in the
				// inspector.
				mSweat = transform.FindChild ("mSweat").GetComponent<SpriteRenderer> ();
		}

		void Update ()
		{
				mSpeed += Time.deltaTime * AUTO_FIX_SPEED;
				if (mSpeed >= SPEED_MIN) {
						mSpeed = SPEED_MIN;
				}
				// Example: mSpeed 0.25 gives changeSpeed(2); mSpeed 0.1 gives 5.
				Cylinder.changeSpeed (SPEED_MIN / mSpeed);
				mChangeTime = mSpeed;

				controlAnimation ();
		}
		
		void flickAdd ()
		{
				mSpeed -= FLICK_ADD_SPEED_VALUE;
				if (mSpeed <= SPEED_MAX) {
						mSpeed = SPEED_MAX;
				}
				Cylinder.changeSpeed (SPEED_MIN / mSpeed);
				mChangeTime = mSpeed;
		}

		void controlAnimation ()
		{
				if (mChangeTime <= mHurryValue) {
						mIsHurry = true;
						mSweat.gameObject.SetActive (true);
						Fukidashi.SetActive (true);
				} else {
						mIsHurry = false;
						mSweat.gameObject.SetActive (false);
						Fukidashi.SetActive (false);
				}
				countTime ();
				changeSprites ();
		}

		void countTime ()
		{
				mTimer += Time.deltaTime;
				if (mTimer >= mChangeTime) {
						// mFrame toggles between 0 and 1, so each sprite array needs at least two
						// entries.
						if (mFrame == 0) {
								mFrame++;
						} else {
								mFrame--;
						}
						mTimer = 0f;
				}
		}

		void changeSprites ()
		{
				if (mIsHurry) {
						mBase.sprite = Sd_Hurry [mFrame];
						mSweat.sprite = Icon_sweat [mFrame];
				} else {
						mBase.sprite = Sd_Normal [mFrame];
				}
		}

		void actionFlickUp ()
		{
				flickAdd ();
		}

		void actionFlickDown ()
		{
				flickAdd ();
		}

		void actionFlickRight ()
		{
				flickAdd ();
		}

		void actionFlickLeft ()
		{
				flickAdd ();
		}
}
