/*
 * Runs the result animations after a union. setPosition must run first: it records the default
 * positions and scales of the target, result box and banner sprites. It then moves the banners up
 * 10 units, the target to x = 0 and the result box right 20 units. moveTarget, successEffect,
 * limitBreakEffect and levelUpEffect tween these objects back to the recorded values; without
 * setPosition those values stay at zero vectors.
 */
using UnityEngine;

public class UnionResultBase : CompositionMenuBase {
	
	public GameObject mTarget;
	public GameObject magicCircle;
	Vector3 targetDefaultPosition;
	public GameObject mResultBox;
	public Vector3 resultBoxDefaultPosition;
	public GameObject mSuccessSprite;
	Vector3 successSpriteDefaultPosition;
	Vector3 successSpriteDefaultScale;
	
	public GameObject mLimitBreakSprite;
	Vector3 limitBreakSpriteDefaultPosition;
	Vector3 limitBreakSpriteDefaultScale;

	public GameObject mEvolutionSprite;
	Vector3 evolutionSpriteDefaultPosition;
	Vector3 evolutionSpriteDefaultScale;

	public GameObject mLevelUpSprite;
	Vector3 levelUpSpriteDefaultPosition;
	Vector3 levelUpSpriteDefaultScale;

	public float mGaugePercentage;

	/// <summary>
	/// fadeInTime is the length of each entry tween, and waitingTime is how long a banner stays
	/// before it grows and fades out.
	/// </summary>
	public float fadeInTime = 0.5f;
	public float waitingTime = 2.0f;
	public void setPosition()
	{
		targetDefaultPosition = mTarget.transform.position;

		resultBoxDefaultPosition = mResultBox.transform.position;
		successSpriteDefaultScale = mSuccessSprite.transform.localScale;
		successSpriteDefaultPosition = mSuccessSprite.transform.position;
		mSuccessSprite.transform.Translate(Vector3.up*10);
		
		levelUpSpriteDefaultScale = mLevelUpSprite.transform.localScale;
		levelUpSpriteDefaultPosition = mLevelUpSprite.transform.position;
		mLevelUpSprite.transform.Translate(Vector3.up*10);

		// Limit break and evolution sprites are optional. When null, their recorded values stay
		// zero and they are not moved.
		if(mLimitBreakSprite != null)
		{
			limitBreakSpriteDefaultScale = mLimitBreakSprite.transform.localScale;
			limitBreakSpriteDefaultPosition = mLimitBreakSprite.transform.position;
			mLimitBreakSprite.transform.Translate(Vector3.up*10);
		}

		if(mEvolutionSprite != null)
		{
			evolutionSpriteDefaultScale = mEvolutionSprite.transform.localScale;
			evolutionSpriteDefaultPosition = mEvolutionSprite.transform.position;
			mEvolutionSprite.transform.Translate(Vector3.up*10);
		}

		// Only x is reset, so the target keeps its height and depth and moveTarget slides it back
		// horizontally.
		Vector3 position = targetDefaultPosition;
		position.x = 0;
		mTarget.transform.position = position;
		

		mResultBox.transform.Translate(Vector3.right*20);
	}
	
	
	public void moveTarget()
	{
		iTween.MoveTo(mTarget, iTween.Hash("position", targetDefaultPosition, "time", fadeInTime, "easetype", iTween.EaseType.easeOutQuad));
		// The magic circle appears 2 s after the slide starts, whatever fadeInTime is.
		Invoke ("setMagicCircleVisible", 2.0f);
	}
	
	void setMagicCircleVisible()
	{
		magicCircle.SetActive(true);
	}
	
	
	public void successEffect()
	{
		iTween.MoveTo(mSuccessSprite, iTween.Hash("position", successSpriteDefaultPosition, "time", fadeInTime));
		// ScaleFrom starts the banner at twice its recorded scale and shrinks it back to that
		// scale while it drops into place.
		iTween.ScaleFrom(mSuccessSprite, iTween.Hash("scale", successSpriteDefaultScale*2, "time", fadeInTime, "easetype", iTween.EaseType.easeInOutExpo));
	}
	
	public void limitBreakEffect()
	{
		iTween.MoveTo(mLimitBreakSprite, iTween.Hash("position", limitBreakSpriteDefaultPosition, "time", fadeInTime));
		iTween.ScaleFrom(mLimitBreakSprite, iTween.Hash("scale", limitBreakSpriteDefaultScale*2, "time", fadeInTime, "easetype", iTween.EaseType.easeInOutExpo));
		
		// After waitingTime the banner grows to five times its recorded scale while fading to
		// alpha 0 over fadeInTime.
		iTween.ScaleTo(mLimitBreakSprite, iTween.Hash("scale", limitBreakSpriteDefaultScale*5, "time", fadeInTime, "delay", waitingTime, "easetype", iTween.EaseType.easeOutExpo));
		iTween.FadeTo(mLimitBreakSprite, iTween.Hash("alpha", 0, "time", fadeInTime, "delay", waitingTime, "easetype", iTween.EaseType.easeOutExpo));
	}
	
	/// <summary>
	/// true picks the level-up banner and false the evolution banner. A missing banner makes the
	/// call return early, before the sound plays.
	/// </summary>
	public void levelUpEffect(bool pIsLevelUp = true){

		GameObject target;
		if(pIsLevelUp){
			target = mLevelUpSprite;
		} else {
			target = mEvolutionSprite;
		}

		if(target == null){
			return;
		}

		GameCtrl.GetInstance()._Audio.GetComponent<AudioCtrl>().playSE(11,1);
			
		iTween.FadeFrom(target, iTween.Hash("alpha", 1, "time", fadeInTime, "easetype", iTween.EaseType.easeOutExpo));
		iTween.MoveTo(target, iTween.Hash("position", levelUpSpriteDefaultPosition, "time", fadeInTime, "easeType", iTween.EaseType.easeInPower));
		// The banner starts at ten times the recorded level-up scale and shrinks back to it in
		// fadeInTime. After waitingTime it grows to five times that scale and fades to 0.
		iTween.ScaleFrom(target, iTween.Hash("scale", levelUpSpriteDefaultScale*10, "time", fadeInTime, "easetype", iTween.EaseType.easeInPower));
		
		iTween.ScaleTo(target, iTween.Hash("scale", levelUpSpriteDefaultScale*5, "time", fadeInTime, "delay", waitingTime, "easetype", iTween.EaseType.easeOutExpo));
		iTween.FadeTo(target, iTween.Hash("alpha", 0, "time", fadeInTime, "delay", waitingTime, "easetype", iTween.EaseType.easeOutExpo));
	}
	
	

}
