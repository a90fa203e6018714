/*
 * Plays the gacha summoning sequence each time its object is enabled: the magic circle grows, then
 * the inner circle grows and spins while a per-frame step counter moves the sequence on. When the
 * circle passes half scale and a 0.25s alpha ramp ends, the counter parks at 5 and GachaSingleCtrl
 * is told to start taking touches. Setting the public AnimationCount to 6 fires the beam.
 */
using UnityEngine;
using System.Collections;

public class GachaActionCtrl : MonoBehaviour {
	
	//回転用
	public GameObject _CircleObj;
	public GameObject _CircleRight;
	public GameObject _CircleLeft;
	public GameObject _InLine;
	public SpriteRenderer _BackLight;
	public GameObject MagicCicle;
	
	//爆発
	public GameObject ParticleStone;
	
	private float spriteAlpha;
	
	public SpriteAnimation ExploadRight;
	public SpriteAnimation ExploadLeft;
	
	public SpriteAnimation mFlash;
	
	private bool stopAnime;
	
	public int AnimationCount;
	private float AnimationTiming;
	
	public GachaSingleCtrl mGachaCtrl;
	
	public GameObject Beam;
	
	void Start () {
	}
	
	public void stopAnimation(){
		stopAnime = true;
	}

	/// <summary>
	/// Every enable resets all state, so the sequence can replay. The inner circle's scale and spin
	/// tweens wait 1.5s after the magic circle starts growing.
	/// </summary>
	void OnEnable(){
		spriteAlpha = 0;
		stopAnime = false;
		AnimationTiming = 0.0f;
		AnimationCount = 0;
		MagicCicle.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
		_CircleObj.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
		iTween.ScaleTo (MagicCicle, iTween.Hash ("y", 1.0f, "x", 1.0f, "time", 0.5f,"easetype",iTween.EaseType.linear,"islocal",true));
		iTween.ScaleTo (_CircleObj, iTween.Hash ("y", 1.5f, "x", 1.5f, "time", 0.5f,"delay",1.5f,"easetype",iTween.EaseType.linear,"islocal",true));
		// -900 degrees is two and a half turns in 0.5s.
		iTween.RotateTo(_CircleObj, iTween.Hash ("z", -900,"easetype",iTween.EaseType.linear,"time",0.5f,"delay",1.5f));
		ParticleStone.SetActive(true);
	}
	
	IEnumerator SetActivityDelay(float time,GameObject obj){
		yield return new WaitForSeconds (time);
		obj.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		if(AnimationCount == 0){
			// Step 0 waits for the linear 0.5s scale tween to pass halfway, which takes about
			// 0.25s.
			if(MagicCicle.transform.localScale.x >= 0.5f){
				AnimationCount++;
			}
		}else if(AnimationCount == 1){
			AnimationCount = 2;
		}else if(AnimationCount == 2){
			// Alpha rises by 4 per second, so this step lasts about 0.25s.
			spriteAlpha += Time.deltaTime * 4.0f;
			if(spriteAlpha >= 1.0f){
				AnimationCount = 5;
				mGachaCtrl.StartTouchObj();
				Debug.Log("setTouch");
			}
		}else if(AnimationCount == 6){
			Beam.SetActive(true);
			Beam.GetComponent<SpriteAnimation>().AnimationFlgl = true;
			AnimationCount = 7;
		}
		
		// After stopAnimation, this stops the three legacy animations on every later frame until
		// the next enable clears the flag.
		if(stopAnime){
			if(_CircleRight.animation.isPlaying){
				_CircleRight.animation.Stop();
			}
			if(_CircleLeft.animation.isPlaying){
				_CircleLeft.animation.Stop();
			}
			if(_InLine.animation.isPlaying){
				_InLine.animation.Stop();
			}
		}
	}
	
	/// <summary>
	/// Matches by object name and ignores all other names. Either explosion side also triggers the
	/// shared flash.
	/// </summary>
	void TargetAnimationCount(GameObject obj){
		if(obj.name == "exproRight"){
			ExploadRight.AnimationFlgl = true;
			mFlash.AnimationFlgl = true;
		}else if(obj.name == "exproLeft"){
			ExploadLeft.AnimationFlgl = true;
			mFlash.AnimationFlgl = true;
		}
	}
}
