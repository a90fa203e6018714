/*
 * Plays the gun union animation and shows the resulting gun's stats. initValue stores the gun and
 * picks its sprite. startUnionAnimetion then runs three delayed coroutines in parallel: at 1 s the
 * circle starts tilting and shrinking in Update, at 1.6 s the gun, result background and label
 * tween into place, and at 2.9 s a particle spawns and all Update motion stops. Until then Update
 * also scrolls two background strips in a loop. Button presses are forwarded to the
 * EvolutionTopCtrl set by setMainCtrl.
 */
using UnityEngine;
using System.Collections;
using NodeInfo;

public class GunUnionActionCtrl : MonoBehaviour {
	
	public GameObject _leftMoveBg;
	public GameObject _rightMoveBg;
	public GameObject _CircleObj;
	public GameObject _Particle;
	public GameObject _ResultBg;
	public GameObject _ResultLabel;
	public GameObject _Gun;
	public Sprite[] _GunSprite;
	public GameObject _ValueExp;
	public GameObject _ValueLevel;
	public GameObject _ValueAttack;
	public GameObject _ValueSetBullet;
	public GameObject _ValueRapid;
	public GameObject _ValuelBulletType;
	public GameObject _ValueGunType;
	float speed=40;
	bool stopAnime;
	bool circleAnime;
	private EvolutionTopCtrl mMainCtrl;
	private GunEntity mGunEntity;
	
	void Start(){
	}
	
	public void setMainCtrl(GameObject pObj){
		mMainCtrl = pObj.GetComponent<EvolutionTopCtrl> ();
	}
	
	public GunEntity getGun(){
		
		return mGunEntity;
	}
	
	public void initValue(GunEntity pGun){
		mGunEntity = pGun;
		int _temptype=0;
		// キャラクター素材から使用するスプライトを取得
		_temptype = pGun.mGunsId-1;
		_Gun.SetActive(true);
		if(_temptype < _GunSprite.Length){
			_Gun.GetComponent<SpriteRenderer>().sprite = _GunSprite[_temptype];
		}
	}
	
	public void unionResult(GunEntity pGun){
		
		_ValueExp.GetComponent<TextMesh>().text = pGun.tGunsExp.ToString();
		// Shows the level against level plus 10, e.g. level 5 gives "5/15".
		_ValueLevel.GetComponent<TextMesh>().text = pGun.tGunsLevel.ToString() + "/" + (10 + pGun.tGunsLevel).ToString(); 
		
		_ValueAttack.GetComponent<TextMesh>().text = pGun.getAttack().ToString();
		_ValueSetBullet.GetComponent<TextMesh>().text = pGun.bulletStock.ToString();
		_ValueRapid.GetComponent<TextMesh>().text = pGun.mGunLevelsDartleSpeed.ToString();
		
	}
	
	
	public void startUnionAnimetion(){
		
		stopAnime = false;
		circleAnime = false;
		
		// The delays are the coroutine arguments, so the three stages overlap rather than run in
		// sequence.
		StartCoroutine("circleAnimation",1.0f);
		StartCoroutine("moveAnimation",1.6f);
		StartCoroutine("lastAnimation",2.9f);
		
	}
	
	IEnumerator circleAnimation(float pTime){
		
		yield return new WaitForSeconds (pTime);
		
		circleAnime = true;
		
	}
	
	void Update () {
		
		// Each frame the circle spins 10 degrees, tilts 0.8 degrees on x, drops and shrinks. From
		// 40 degrees of tilt it also drifts left, and at 75 degrees the tilt stops and it only
		// spins.
		if(!stopAnime){
			if(circleAnime){
				_CircleObj.transform.Rotate(0,0,10);
				_CircleObj.transform.eulerAngles += new Vector3(0.8f,0,0);
				_CircleObj.transform.position += new Vector3(0,-0.02f,0);
				_CircleObj.transform.localScale -= new Vector3(0.003f,0.003f,0.0f);
				if(_CircleObj.transform.eulerAngles.x >= 40){
					_CircleObj.transform.position += new Vector3(-0.05f,0,0);
				}
				if(_CircleObj.transform.eulerAngles.x >= 75){
					circleAnime = false;
				}
			}else{
				_CircleObj.transform.Rotate(0,0,10);
			}
			//左からのエフェクト
			if(_leftMoveBg.transform.position.x < -20){
				_leftMoveBg.transform.position += new Vector3(20,0,0);
			}else{
				_leftMoveBg.transform.position += new Vector3(-speed*Time.deltaTime,0,0);
			}
			
			if(_rightMoveBg.transform.position.x >20){
				_rightMoveBg.transform.position += new Vector3(-20,0,0);
			}else{
				_rightMoveBg.transform.position += new Vector3(speed*Time.deltaTime,0,0);
			}
		}
	}
	
	IEnumerator moveAnimation(float pTime){
		
		yield return new WaitForSeconds (pTime);
		
		iTween.ScaleTo(_Gun, iTween.Hash("x", 2.8f, "y", 2.8f,"time",1f, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(_Gun, iTween.Hash("x", -2.2f, "y", -0.06f, "time", 1f, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(_ResultBg, iTween.Hash("x", 3.8f, "time", 1f, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(_ResultLabel, iTween.Hash("x", -1.1f, "time", 1f, "easetype", iTween.EaseType.linear));
		
	}
	
	IEnumerator lastAnimation(float pTime){
		
		yield return new WaitForSeconds (pTime);
		
		GameObject mParticle = Instantiate( _Particle ) as GameObject;
		mParticle.transform.parent = gameObject.transform;
		
		// Freezes the circle and both strips for good, since nothing here sets stopAnime back to
		// false except startUnionAnimetion.
		stopAnime = true;
	}
	
	/// <summary>
	/// mMainCtrl must already be set through setMainCtrl, otherwise this call has no target.
	/// </summary>
	void actionBtnAnime( GameObject pObj )
	{
		Debug.Log("MENU:" + pObj.name);
		//メニューが投げられたクラスで処理
		mMainCtrl.actionBtnGun( pObj );
	}
}
