/*
 * Pulses a sprite's alpha up and down forever. Limits are given on a 0–MAX_COLOR_POINT scale and
 * converted to the 0–1 color alpha. time is the seconds per half cycle. The color is written only
 * when SpriteImageFlg is set.
 */
using UnityEngine;

public class AlphaAnimation : MonoBehaviour
{
	public float maxAlpha = (float)256;
	public float minAlpha;
	public bool SpriteImageFlg;
	public float time = 1;
	public float MAX_COLOR_POINT = 256;
	float alphaNum;
	bool alphaMode;
	SpriteRenderer mSprite;

	float pluce;

	void Update ()
	{		
		// Step per second. For example, maxAlpha 256, minAlpha 0, time 1 and MAX_COLOR_POINT 256
		// give 1 per second, so each ramp between 0 and 1 takes one second.
		pluce = ((maxAlpha - minAlpha) / MAX_COLOR_POINT) / time;
		if (alphaMode) {
			alphaNum += pluce * Time.deltaTime;
			if (maxAlpha < (alphaNum * MAX_COLOR_POINT)) {
				alphaMode = false;
				alphaNum = maxAlpha / MAX_COLOR_POINT;
			}
		} else {
			alphaNum -= pluce * Time.deltaTime;
			if (minAlpha > (alphaNum * MAX_COLOR_POINT)) {
                alphaMode = true;
                alphaNum = minAlpha / MAX_COLOR_POINT;
            }
		}
		if (SpriteImageFlg) {
			if (mSprite == null) {
				mSprite = GetComponent<SpriteRenderer> ();
			}
			mSprite.color = new Color (mSprite.color.r, mSprite.color.g, mSprite.color.b,alphaNum);
		}	
	}
}
