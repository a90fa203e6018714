/*
 * Waits delay seconds after each enable, then ramps a sprite's alpha by speed per second toward
 * maxAlpha or minAlpha. alphaMode picks the direction and the value is clamped at the limit. With
 * loopFlg the direction flips at each limit; without it, alpha holds there. OnEnable restarts the
 * delay and alpha but not alphaMode.
 */
using UnityEngine;

public class alphaAnimationCtrl : MonoBehaviour
{
	public float delay;
	float timing;
	bool startAnimationFlg;

	float alpha;
	public float speed = 1;
	public float maxAlpha = 1;
	public float startAlpha;
	public float minAlpha;
	public SpriteRenderer TargetSprite;
	public bool loopFlg;
	/// <summary>
	/// True ramps up toward maxAlpha and false ramps down toward minAlpha. With loopFlg, Update
	/// flips it at each limit.
	/// </summary>
	public bool alphaMode;
	void OnEnable () {
		timing = 0;
		alpha = startAlpha;
		startAnimationFlg = false;
		if(TargetSprite != null){
			TargetSprite.color = new Color (TargetSprite.color.r
				                                , TargetSprite.color.g
				                                , TargetSprite.color.b
				                                , alpha);
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (startAnimationFlg) {
			if (alphaMode) {
				alpha += Time.deltaTime * speed;
				if (alpha >= maxAlpha) {
					alpha = maxAlpha;
					if (loopFlg) {
						alphaMode = false;
					}
				}
			} else {
				alpha -= Time.deltaTime * speed;
				if (alpha <= minAlpha) {
					alpha = minAlpha;
					if (loopFlg) {
						alphaMode = true;
					}

				}

			}
			if (TargetSprite != null) {
				TargetSprite.color = new Color (TargetSprite.color.r
				                                , TargetSprite.color.g
				                                , TargetSprite.color.b
				                                , alpha);
			}

		} else {
			timing += Time.deltaTime;
			// For example, with delay 0.5 the ramp starts on the first frame after half a second
			// has passed since enabling.
			if (timing > delay) {
				startAnimationFlg = true;
			}
		}
	}
}
