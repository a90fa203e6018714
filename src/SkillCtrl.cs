/*
 * Runs the battle skills of the girl characters. Each skill is a coroutine that finds the monster
 * group and freezes its motion, waits 0.6 s, then spawns effect prefabs and plays a sound effect
 * on a timed schedule. It then applies the skill's game effect, restarts the monsters and clears
 * the team's isSKillMotion flag. actionSkill picks the skill from the character id, and Update
 * also starts some skills from keys. Several skills end in iTween oncomplete callbacks (EndLifeUp,
 * removeClock, EndEnemyBackEffect, EndChangeEffect), which read the shared monsterGroup and effect
 * fields and clear isSKillMotion there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Linq;
using System.Runtime;
using UnityEngine;


public class SkillCtrl : MonoBehaviour
{
	/// <summary>
	/// Gives access to the team controller whose isSKillMotion flag every skill sets and clears;
	/// Start falls back to the BattleGirlCtrl on this object when it is left empty.
	/// </summary>
	public BattleGirlCtrl _battleGirlCtrl;
	
	public GameObject _BlackHoleEffect;
	public GameObject _ThunderEffect;
	public GameObject _BackThunderEffect;
	public GameObject _ClockEffect;
	public GameObject _LifeUpEffect;
	public GameObject _LifeUpEffect2;
	public GameObject _MagicEffect;
	public GameObject _ChangeEffect;
	public GameObject _MeteoEffect;
	public GameObject _Effect06;
	public GameObject _KnockBackEffect;
	public GameObject _BulletMax;
	public GameObject _BackGround;

	public BattleGameManager _BattleGameManager;

	/// <summary>
	/// Set by skillBlackHole when at least one monster was hit; removeBlackHole reads it to choose
	/// its wait and resets it.
	/// </summary>
	private bool isSkillBlackHole = false;

	/// <summary>
	/// Live effect instances are held in fields so that callbacks such as lifeUpAlpha, EndLifeUp
	/// and removeClock can reach them after the coroutine that spawned them has moved on.
	/// </summary>
	private GameObject MagicEffect;
	private GameObject balckHole;
	private GameObject clock;
	private GameObject lifeUp;
	private GameObject ThunderEffect;
	private GameObject ChangeEffect;
	private GameObject BackThunderEffect;
	private GameObject BackGround;
	private GameObject[] mMeteoEffect;

	public GameObject _skillSound;
	private GameObject mskillSound;
	public AudioClip SOUND_SKILL;
	/// <summary>
	/// Only its alpha is read, as the start value of the life-up fade.
	/// </summary>
	Color lifeUpColor;
	
	BattleMonsterBase[] BattleMonsterBase;


	/// <summary>
	/// Shared by all skills: each one reassigns it before freezing the monsters, and the end
	/// callbacks use whatever value it holds when they run.
	/// </summary>
	BattleMonsterGroup monsterGroup;
	Color effectColor;
	Color ChangeEffectColor;

	// Use this for initialization
	void Start () {
		if (_battleGirlCtrl == null)
		{
			_battleGirlCtrl = GetComponent<BattleGirlCtrl>();
			Debug.Log( "_testGirl is automatically applied to " + _battleGirlCtrl.gameObject.name );
		}
		// Requires the parent transform to carry a TeamGirlsCtrl.
		_BattleGameManager = this.transform.parent.GetComponent<TeamGirlsCtrl>()._battleGameManager;
		isSkillBlackHole = false;
	}
	
	// Update is called once per frame
	void Update () {
		// The key shortcuts only work on objects with these exact names. Any one of them that
		// finds a skill already running returns from the whole Update, so the later keys are not
		// checked on that frame.
		if (Input.GetKeyDown("c") && this.gameObject.name == "PINK_GIRL")
		{
			if (_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion == true)return;
			_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = true;
			StartCoroutine("skillBlackHole");
		}
		if (Input.GetKeyDown("v") && this.gameObject.name == "YELLOW_GIRL")
		{
			if (_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion == true)return;
			_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = true;
			StartCoroutine("stopAllEnemy");
		}
		if (Input.GetKeyDown("x") && this.gameObject.name == "RED_GIRL")
		{
			if (_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion == true)return;
			_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = true;
			// Passing true makes skillLifeUp restore life and not only play the visuals.
			StartCoroutine("skillLifeUp",true);
		}
		if (Input.GetKeyDown("z") && this.gameObject.name == "YELLOW_GIRL")
		{
			if (_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion == true)return;
			_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = true;
			StartCoroutine("skillChangeFormation");
		}
	}
	
	/// <summary>
	/// Each call spawns a new sound object. removeSound destroys whatever mskillSound refers to
	/// once its 4 s wait ends.
	/// </summary>
	private void Sound(){
		mskillSound = Instantiate(_skillSound, transform.position, transform.rotation) as GameObject;
		AudioSource audio = mskillSound.GetComponent<AudioSource>();
		audio.clip = SOUND_SKILL;
		audio.Play();
		
		StartCoroutine("removeSound");
	}
	
	public IEnumerator removeSound(){
		yield return new WaitForSeconds( 4 );
		Destroy(mskillSound);
	}

	/// <summary>
	/// Starts the skill for character ids 1 to 6. Any other id starts nothing, but Sound still
	/// plays because it sits after the switch.
	/// </summary>
	public void actionSkill()
	{

		switch(_battleGirlCtrl.mCharacterEntity.mCharactersId){
			
			//PINK_GIRLスキル BULLET MAX UP
		case 1:
			Debug.Log("skillBulletMaxUp");
			_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = true;
			StartCoroutine(skillBulletMaxUp());
			break;
			
			//RED_GIRLスキル ライフ回復
		case 2:
			_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = true;
			StartCoroutine(skillLifeUp());
			break;
			
			//BLUE_GIRLスキル ブラックホール
		case 3:
			_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = true;
			StartCoroutine(skillBlackHole());
			break;
			
			//YELLOW_GIRL ザワールド
		case 4:
			_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = true;
			StartCoroutine(skillStopTimer());
			break;
			
			//PURPLE_GIRL  パーティ変更
		case 5:
			// Without teams the battle is paused and an alert is shown instead. isSKillMotion is
			// not set on this path.
			if (GameCtrl.GetInstance().getTeams() != null)
			{
				_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = true;
				_battleGirlCtrl._TeamGirlsCtrl.isSKillTeamEdit = true;
				StartCoroutine(skillChangeFormation());
			}
			else
			{
				_BattleGameManager._BattleGameCtrl._battleUICtrl.PauseProces();
				pauseBattle();
			}
			break;
			
			//WHITE_GIRL ノックバック
		case 6:
			Debug.Log("skillKnockBackEnemies");
			_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = true;
			StartCoroutine(skillKnockBackEnemies());
			break;
			
		}
		
		Sound();
		
	}


	/******************************************************************
     * チーム編成、行っていない時のアラートビュー
     * battleViewTitle
     ******************************************************************/
	private void pauseBattle()
	{
		// The first element is the alert title and the second its body.
		string[] message = new string[] { "使用できません","\r\nチームを編成すると\r\nこのキャラクターのスキルは\r\n使えるようになります"};
		
		string[] buttons = {"OK"};
		// The button message names the private battleContinue method below; this.gameObject is
		// passed along with it.
		string[] buttonMessages = {"battleContinue"};
		
		AlertViewCtrl.Instance.battleViewTitle(message, this.gameObject, buttons, buttonMessages, 40,45,1.5f);
	}

	private void battleContinue()
	{
		_BattleGameManager._BattleGameCtrl._battleUICtrl.battleContinue();
	}
	
	/// <summary>
	/// Waits 0.9 s, then adds one effect to each girl and yields one frame per girl, so three girls
	/// take three frames. The bullet bonus is applied only after every effect is spawned.
	/// </summary>
	public IEnumerator skillBulletMaxUp()
	{
		yield return new WaitForSeconds(0.9f);
		
		_battleGirlCtrl._TeamGirlsCtrl._battleGameManager._audioCtrl.playSEBATTLE(4);
		
		for( int i = 0; i < _battleGirlCtrl._TeamGirlsCtrl._girlCtrl.Count; i++){
			BattleGirlCtrl  girls =  _battleGirlCtrl._TeamGirlsCtrl._girlCtrl[i];
			Vector3 girlPos = girls.transform.position;
			// Moves the effect 10 units toward negative z from the girl. Parenting it to the girl
			// on the next line makes it follow her.
			girlPos.z -= 10;
			
			GameObject effect = (GameObject)Instantiate(_BulletMax , girlPos, _BulletMax.transform.rotation);
			effect.transform.parent = girls.transform;
			
			yield return null;
		}
		_battleGirlCtrl._TeamGirlsCtrl.skliiBulletMaxUp();
		
		_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = false;
	}
	
	
	/// <summary>
	/// Freezes the monsters for 0.6 s and restarts them, then waits 0.05 s before the team-change
	/// pause. The flag is not cleared here.
	/// </summary>
	public IEnumerator skillChangeFormation(){
		
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monsters");
		
		// Keeps the group of the last monster in the array that has a BattleMonsterBase. If no
		// monster has one, monsterGroup keeps its earlier value.
		foreach(GameObject monster in monsters){
			if(monster.GetComponent<BattleMonsterBase>() != null){
				
				monsterGroup = monster.GetComponent<BattleMonsterBase>().battleMonsterGroup;
				
			}
		}
		
		if(monsterGroup != null){
			monsterGroup._monsterManager.skiiStopMotion();
		}
		
		yield return new WaitForSeconds(0.6f);
		
		if(monsterGroup != null){
			monsterGroup._monsterManager.skillRestartMotion();
		}
		
		yield return new WaitForSeconds(0.05f);
		
		_BattleGameManager.sKillTeamChangePause();
	}
	
	//SKILL  MORNING
	public IEnumerator skillLifeUp(bool lifeUpFlg = true){
		
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monsters");
		
		Debug.Log("There are " + monsters.Length + " monsters");
		
		foreach(GameObject monster in monsters){
			if(monster.GetComponent<BattleMonsterBase>() != null){
				
				monsterGroup = monster.GetComponent<BattleMonsterBase>().battleMonsterGroup;
				
			}
		}
		
		if(monsterGroup != null){
			monsterGroup._monsterManager.skiiStopMotion();
		}
		
		yield return new WaitForSeconds(0.6f);
		
		_battleGirlCtrl._TeamGirlsCtrl._battleGameManager._audioCtrl.playSEBATTLE(5);
		
		// The instance has no parent, so the localPosition set here is its world position.
		lifeUp = (GameObject)Instantiate(_LifeUpEffect) ;
		lifeUp.name = _LifeUpEffect.name;
		lifeUp.transform.localPosition = new Vector3(0.75f,3.5f, -1);
		
		yield return new WaitForSeconds(1.3f);
		
		Destroy(lifeUp);

		lifeUp = (GameObject)Instantiate(_LifeUpEffect2);
		// The second effect takes the first prefab's name.
		lifeUp.name = _LifeUpEffect.name;
		lifeUp.transform.localPosition = new Vector3(0.75f,0.5f, -1);
		
		
		// iTween calls lifeUpAlpha on this object with each value from the start alpha to 0, after
		// a 1.5 s delay and over 1 s, and then calls EndLifeUp.
		iTween.ValueTo(gameObject, iTween.Hash("from",lifeUpColor.a,"to",0.0f, "time",1.0f,"delay", 1.5f,"onupdate","lifeUpAlpha","oncomplete","EndLifeUp"));

		yield return new WaitForSeconds(0.5f);
		if(lifeUpFlg){
			_BattleGameManager.upLife();
		}
		
		if(monsterGroup != null){
			monsterGroup._monsterManager.skillRestartMotion();
		}
	}
	
	private void lifeUpAlpha(float value){
		// The color is reset to white, keeping only the tweened alpha.
		lifeUp.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,value);
	}
	private void EndLifeUp(){
		Destroy(lifeUp);
		_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = false;
	}
	
	
	
	//SKILL BLACK HOLE
	public IEnumerator skillBlackHole(){
		
		Debug.Log("skillBlackHole");
		
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monsters");
		
		foreach(GameObject monster in monsters){
			if(monster.GetComponent<BattleMonsterBase>() != null){
				
				monsterGroup = monster.GetComponent<BattleMonsterBase>().battleMonsterGroup;
				
			}
		}
		
		if(monsterGroup != null){
			monsterGroup._monsterManager.skiiStopMotion();
		}
		
		yield return new WaitForSeconds(0.6f);
		
		_battleGirlCtrl._TeamGirlsCtrl._battleGameManager._audioCtrl.playSEBATTLE(6);
		balckHole = (GameObject)Instantiate(_BlackHoleEffect) ;
		balckHole.name =  "balckHole";
		balckHole.transform.localPosition = new Vector3(-8.5f,0.0f,0.0f);
		
		// The 3 s scale-up ends at 3.6 s, so in the no-hit case the hole is destroyed partway
		// through it.
		iTween.ScaleTo (balckHole, iTween.Hash ("x",3.0f,"y",3.0f,"time",3.0f,"easetype", iTween.EaseType.spring));
		
		yield return new WaitForSeconds(0.8f);
		
		int count = 0;
		GameObject[] monstersCheck = GameObject.FindGameObjectsWithTag("Monsters");
		for(int i=0;i<monstersCheck.Length;i++){
			if(monstersCheck[i].GetComponent<BattleMonsterBase>() != null){
				// Each monster is checked with -15 before its isSkillHit flag is read. Only
				// monsters flagged as hit get the black-hole animation and are counted.
				monstersCheck[i].GetComponent<BattleMonsterBase>().checkBlackHoleLine(-15);
				if( monstersCheck[i].GetComponent<BattleMonsterBase>().isSkillHit == true ){
					monstersCheck[i].GetComponent<BattleMonsterBase>().BlackHoleAnimation( balckHole );
					count++;
				}
			}
		}
		
		if(monsterGroup != null){
			monsterGroup._monsterManager.skillRestartMotion();
		}
		
		// Both branches start removeBlackHole; only the flag that sets its delay differs.
		if( count >= 1 ){
			isSkillBlackHole = true;
			StartCoroutine(removeBlackHole());
		}else{
			isSkillBlackHole = false;
			StartCoroutine(removeBlackHole());
		}
	}
	
	
	public IEnumerator removeBlackHole(){
		float deltime = 0.5f;
		if( isSkillBlackHole == true ){
			isSkillBlackHole = false;
			deltime = 1.7f;
		}
		yield return new WaitForSeconds(deltime);
		// The close animation gets 0.5 s to play before the object is destroyed and the flag
		// cleared.
		balckHole.GetComponent<Animator>().SetTrigger("closeTrigger");
		yield return new WaitForSeconds(0.5f);
		Destroy(balckHole);
		_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = false;
	}
	
	//SKILL THE WORLD
	public IEnumerator SkillTheWorld(){
		
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monsters");
		
		foreach(GameObject monster in monsters){
			if(monster.GetComponent<BattleMonsterBase>() != null){
				
				monsterGroup = monster.GetComponent<BattleMonsterBase>().battleMonsterGroup;
				
			}
		}
		
		if(monsterGroup != null){
			monsterGroup._monsterManager.skiiStopMotion();
		}
		
		yield return new WaitForSeconds(0.6f);
		
		MagicEffect = (GameObject)Instantiate(_MagicEffect) ;
		MagicEffect.name =  "MagicEffect";
		MagicEffect.transform.localPosition = new Vector3(-10.5f,-0.5f,-3.0f);
		
		yield return new WaitForSeconds( 5 );
		
		Destroy(MagicEffect);
		
		
		monsterGroup._monsterManager.skillRestartMotion();
	}
	
	
	/// <summary>
	/// Timeline: the background appears at 0.6 s and the clock at 1.5 s, tinted gray at 0.3 alpha.
	/// The background's remove trigger fires at 6.3 s. The shrink starts 5 s after the clock
	/// spawns, at 6.5 s, and removeClock runs at about 6.9 s, keeping the monsters frozen until
	/// then.
	/// </summary>
	public IEnumerator skillStopTimer(){
		
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monsters");
		
		foreach(GameObject monster in monsters){
			if(monster.GetComponent<BattleMonsterBase>() != null){
				
				monsterGroup = monster.GetComponent<BattleMonsterBase>().battleMonsterGroup;
				
			}
		}
		
		if(monsterGroup != null){
			monsterGroup._monsterManager.skiiStopMotion();
		}
		
		yield return new WaitForSeconds(0.6f);
		
		
		
		_battleGirlCtrl._TeamGirlsCtrl._battleGameManager._audioCtrl.playSEBATTLE(7);
		
		BackGround = (GameObject)Instantiate(_BackGround) ;
		BackGround.name = "BackGround";
		
		yield return new WaitForSeconds( 0.9f );
		
		clock = (GameObject)Instantiate(_ClockEffect) ;
		clock.name = _ClockEffect.name;
		clock.transform.localPosition = new Vector3(-9.0f,0.0f,-8.1f);
		clock.GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,0.3f);
		
		iTween.ScaleTo (clock, iTween.Hash ("x",5.0f,"y",5.0f,"time",0.4f,"easetype", iTween.EaseType.spring));
		// iTween RotateBy multiplies its amount by 360, so -1.02 is slightly more than one full
		// turn.
		iTween.RotateBy (clock, iTween.Hash("z",-1.02f, "time",4.15f, "delay",.41f,"easetype", iTween.EaseType.spring));
		// oncompletetarget routes the callback to this object, because the tween runs on the clock
		// object and the clock has no removeClock.
		iTween.ScaleTo (clock, iTween.Hash ("x",0.0f,"y",0.0f,"time",0.4f,"delay",5.0f,"easetype", iTween.EaseType.spring ,"oncompletetarget",this.gameObject, "oncomplete","removeClock"));
		
		yield return new WaitForSeconds(4.8f);
		
		BackGround.GetComponent<Animator>().SetTrigger("removeTrigger");
	}
	
	
	public void removeClock()
	{
		Destroy(BackGround);
		Destroy(clock);
		
		// Looks up the monster group again before restarting, rather than reusing the value found
		// at the skill's start.
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monsters");
		Debug.Log("There are " + monsters.Length + " monsters");
		
		foreach(GameObject monster in monsters){
			if(monster.GetComponent<BattleMonsterBase>() != null){
				
				monsterGroup = monster.GetComponent<BattleMonsterBase>().battleMonsterGroup;
				
			}
		}
		
		if(monsterGroup != null){
			monsterGroup._monsterManager.skillRestartMotion();
		}
		_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = false;
		
	}
	
	//SKILL　PARTING
	 public IEnumerator skillKnockBackEnemies(){
		 
		 GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monsters");
		 
		 foreach(GameObject monster in monsters){
			 if(monster.GetComponent<BattleMonsterBase>() != null){
				 
				 monsterGroup = monster.GetComponent<BattleMonsterBase>().battleMonsterGroup;
				 
			 }
		 }
		 
		 if(monsterGroup != null){
			 monsterGroup._monsterManager.skiiStopMotion();
		 }
		 
		 yield return new WaitForSeconds(0.6f);
		 
		 iTween.MoveTo (gameObject, iTween.Hash ("time",0.5f, "delay",0.2f, "oncomplete","EndEnemyBackEffect"));
	 }
	
	 private void EndEnemyBackEffect(){
		 
		 // Spawned at the prefab's own position; no reference is kept to destroy it later.
		 GameObject effect = (GameObject)Instantiate(_KnockBackEffect);
		 
		 _battleGirlCtrl._TeamGirlsCtrl._battleGameManager._audioCtrl.playSEBATTLE(9);
		 
		 StartCoroutine(EnemyBack());
	 }
	 /// <summary>
	 /// Half a second after the effect, the group is pushed back and restarted. The flag is cleared
	 /// even when no group was found.
	 /// </summary>
	 private IEnumerator EnemyBack(){
		 yield return new WaitForSeconds(0.5f);
		 if(monsterGroup != null){
			 monsterGroup.monsterBack();
			 monsterGroup._monsterManager.skillRestartMotion();
		 }
		 
		 _battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = false;
	 }
	//SKILL COLOR CHANGE
	public IEnumerator changeAllEnemyColors(){
		
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monsters");
		
		Debug.Log("There are " + monsters.Length + " monsters");
		
		foreach(GameObject monster in monsters){
			if(monster.GetComponent<BattleMonsterBase>() != null){
				
				monsterGroup = monster.GetComponent<BattleMonsterBase>().battleMonsterGroup;
				
			}
		}
		
		if(monsterGroup != null){
			monsterGroup._monsterManager.skiiStopMotion();
		}
		
		yield return new WaitForSeconds(0.6f);
		
		ChangeEffect = (GameObject)Instantiate(_ChangeEffect);
		ChangeEffect.name = _ChangeEffect.name;
		ChangeEffect.transform.localPosition = new Vector3(-10.5f,2.0f, 0);
		ChangeEffect.GetComponent<SpriteRenderer>().color = Color.blue;
		
		// The captured alpha is 1, because Color.blue is fully opaque, so the fade runs from 1 to
		// 0 over 0.5 s after a 1 s delay.
		ChangeEffectColor = ChangeEffect.GetComponent<SpriteRenderer>().color;
		
		iTween.ValueTo(gameObject, iTween.Hash("from",ChangeEffectColor.a,"to",0.0f, "time",0.5f,"delay", 1.0f,"onupdate","ChangeEffectAlpha","oncomplete","EndChangeEffect"));    
	}
	private void ChangeEffectAlpha(float value){
		// Writing white here replaces the blue tint from the first update of the fade.
		ChangeEffect.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,value);
	}
	private void EndChangeEffect(){
		Destroy(ChangeEffect); 
		
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monsters");
		Debug.Log("There are " + monsters.Length + " monsters");
		
		foreach(GameObject monster in monsters){
			if(monster.GetComponent<BattleMonsterBase>() != null){
				// Only monsters with a BattleMonsterBase are recolored; the others are just
				// logged.
				monster.GetComponent<BattleMonsterBase>().changeColor(_battleGirlCtrl.attribute);
			}else{
				Debug.Log("It has no TestMonsterBase class. (" + monster.name);
			}
		}
		
		monsterGroup._monsterManager.skillRestartMotion();
		_battleGirlCtrl._TeamGirlsCtrl.isSKillMotion = false;
	}
	
}
