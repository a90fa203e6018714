/*
 * Builds each wave of monsters from the stage database and runs the shared stop, restart and
 * deadline-hit sequences over the spawned groups. Start resolves the game manager, then
 * startMonsterSetting waits until the level is set before choosing the stage id and copying speed
 * and HP from the tuning panel. getMonsters loads one wave's entries and, for each entry, clones a
 * group, spawns one monster into it and registers the group in monsterGroupList, which the stop
 * and restart methods walk. deadLineEffect runs the knock-back sequence once at a time, guarded by
 * isDeadLineMotion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/*
モンスターを管理するクラス
 */
public class MonsterManager : MonoBehaviour {

  /**
   * データベースコントロール
   */
  private DataCtrl mDataCtrl;
  /**
   * モンスターの元プレハブが格納されているリスト
   */
  public GameObject[] _monsters;
  public GameObject mMonsterGroup;
  private GameObject _Barrier;
	
  /*
   * モンスターの文字列リスト
   */
  public List<GameObject[]> _MONSTER_LIST = new List<GameObject[]>();
  
  public BattleGameManager _BattleGameManager;
  
  public GameObject _monstersContainer;
  BlinkAction _redBlinkSpriteBlinkAction;

  public float START_POSITION = -25.0f;
	public float WIDTH_OF_COLUMN = 3.0f;
	public float HEIGHT_OF_LANE = 2.0f;

  /// <summary>
  /// Overwritten by each spawned monster's HP in instantiateMonstersPlus, so it holds the last
  /// spawned value rather than a setting.
  /// </summary>
  public float hitPoint;
  public float BosshitPoint;//このモンスターグループがボスならば
  private GameObject _gameManager;
  private ParamSettingCtrl.COLOR_STAGE COLOR_STAGE;
  private bool isStageColorActive;


  public int mStagesId; // ステージのid
  private TextAsset mapData; // マップデータ
  private string[] mapInfo; // マップデータの一時格納用
  public bool isMapLoaded = false; // マップデータを読み込んだ事があるか
  
  public bool isEvent = false;
  public ConstValues.ATTRIBUTE stageColor; // ステージのカラー

  /**
   * モンスターのタイプ別プレハブオブジェクトがおさまるリスト
   */
	public GameObject[] _MONSTER_TYPE;
	
	// ゲームオーバー演出
	private bool isDeadLineMotion = false; // 動作中
	private GameObject _RealBg; // ゲーム世界の守るための大切な背景 的な
	public BlinkActionText alertTextBlinkActionText;
	private Color barrierColor; // バリア用カラー

	// スピードラインエフェクト用
	private GameObject _speedLines;
	private Vector3 _speedLinesDefaultPosition;
	/// <summary>
	/// DeadLine : GameOver Alert
	/// </summary>
	public GameObject alertDeadLine; // DEADLINE
	private GameObject alertLabel; // デンジャーの文字
	private GameObject alertFrame; // 危険を伝えて
	/// <summary>
	/// 画像のインデックス
	/// 0 : danger
	/// 1 : go
	/// 2 : ok?
	/// </summary>
	public Sprite[] alertSprites;
	public bool isAlertRinging = false; // 不安アラーム

  /**
   * モンスターが行列を組んで特攻するリスト
   */
  private List<BattleMonsterGroup>monsterGroupList = new List<BattleMonsterGroup>();

	//モンスターのスピード
	private float mIntervalTime = 10f;
	private float SPEED_SLOW = 0.45f;
	private float SPEED_NORMAL = 0.6f;
	private float SPEED_FAST = 0.75f;

  public string SET_MONSTER_MANAGER = "setMonsterManager";

	private float _speedLineMoveValue = -35;
	private float _speedLineFadeTime = 0.5f;
	private float _speedLineMoveTime = 0.5f;

   void Awake(){
  }
  
  void Start () {
    mDataCtrl = new DataCtrl();
		_gameManager = GameObject.Find("_GameManager");
		_BattleGameManager = _gameManager.GetComponent<BattleGameManager>();
		_monstersContainer = _BattleGameManager._monstersContainer;
		setMonsterPrefs();
    if (_RealBg == null){
      _RealBg = _gameManager.GetComponent<BackgroundManager>()._backgroundGroup;
    }

    // Random.Range with ints excludes the upper bound, so the color is one of attributes 1 to 4.
    stageColor = (ConstValues.ATTRIBUTE)Random.Range (1, 5);

    StartCoroutine(startMonsterSetting ());
	}

  /// : Load limit events
  IEnumerator StartLoad()
  {
    // Each block polls once per frame until the named object exists, then caches it; blocks run in
    // order, so a missing early object delays all later ones.
    if(alertLabel == null)
    {
      while(GameObject.Find("danger") == null)
      {
        yield return null;
      }
      alertLabel = GameObject.Find("danger");
    }
    if(alertFrame == null)
    {
			while(GameObject.Find("deadline_frame") == null)
			{
				yield return null;
			}
			alertFrame = GameObject.Find("deadline_frame");
    }
    if (alertDeadLine == null)
    {
			while(GameObject.Find("deadline") == null)
			{
				yield return null;
			}
      alertDeadLine = GameObject.Find("deadline");
    }
    if (_speedLines == null){
			while(GameObject.Find("SpeedLines") == null){
				yield return null;
			}
			_speedLines = GameObject.Find("SpeedLines");
			// The rest position is saved here because deadLineEffectFlow moves the speed lines and
			// snaps them back to it.
			_speedLinesDefaultPosition = _speedLines.transform.position;
    }
    if(_Barrier == null)
    {
      while(GameObject.Find("barrier") == null)
      {
        yield return null;
      }
      _Barrier = GameObject.Find("barrier");
    }
    if (_redBlinkSpriteBlinkAction == null){
      while(GameObject.Find("RedBlinkSprite") == null){
        yield return null;
      }
      _redBlinkSpriteBlinkAction = GameObject.Find("RedBlinkSprite").GetComponent<BlinkAction>();
    }
  }


  IEnumerator startMonsterSetting () {    
    // Stage and parameter setup must wait for the battle manager to finish its level setup.
    while(!_BattleGameManager.isLevelSet){
      yield return null;
    }
    setMapData();
    setParamsFromSettings();
  }

  void setParamsFromSettings () {
    ParamSettingCtrl _paramSetting = _gameManager.GetComponent<ParamSettingManager> ()._paramSettingCtrl;
    SPEED_SLOW = _paramSetting.MONST_SPEED_SLOW;
    SPEED_NORMAL = _paramSetting.MONST_SPEED_NORMAL;
    SPEED_FAST = _paramSetting.MONST_SPEED_FAST;
    hitPoint = _paramSetting.MONST_HP;
    // Bosses get 1.5 times the tuned HP; with the default 900 that is 1350.
    BosshitPoint = hitPoint * 1.5f;
    if (COLOR_STAGE != ParamSettingCtrl.COLOR_STAGE.DEFAULT) {
      isStageColorActive = true;
    }
  }

	/**
	 * モンスターの文字列リストを管理してるところ
	 * まぁ、プレハブからモンスターが入ってる要素を確認してる
	 */
	void setMonsterPrefs(){
    _MONSTER_LIST.Add(_MONSTER_TYPE);
	}

  public IEnumerator getMonsters(int pWave){
    // Runs getWaveFromMap to completion so the caller can yield on this until every group of the
    // wave exists.
    yield return StartCoroutine(getWaveFromMap(pWave));
  }

  public int getWaveNum(){
	  int num;
	  if(!GameCtrl.GetInstance()._GameMgr._isEventStage){
	    num = mDataCtrl.getWaveMax (mStagesId);
	  }else{
		  num = mDataCtrl.getEventWaveMax (mStagesId);
	  }
	  return num;
  }

  IEnumerator getWaveFromMap (int pWaveNum) {
    WaveEntity[] mWaveList;
    if(!GameCtrl.GetInstance()._GameMgr._isEventStage){
      // The database coroutine fills its own list field, which is read only after the yield
      // returns.
      yield return StartCoroutine(SingletonMonoBehaviour<DatabaseThread>.Instance.getWaveList (mStagesId, pWaveNum, false));
      mWaveList = SingletonMonoBehaviour<DatabaseThread>.Instance.stageWaveList;
    }else{
      yield return StartCoroutine(SingletonMonoBehaviour<DatabaseThread>.Instance.getEventWaveList (mStagesId, pWaveNum));
      mWaveList = SingletonMonoBehaviour<DatabaseThread>.Instance.eventWaveList;
    }
		Debug.Log ("mWaveList.Length" + mWaveList.Length);
    // 編成を組み立てる
		for (int i = 0; i < mWaveList.Length; i++) {
			// モンスター一覧を上書き
			setMonsterPrefs ();
			// 編成を出現させる
      GameObject mGameObject = instantiateGroup ();
      instantiateMonstersPlus (
        mWaveList[i].monsterId, // monsterId
        mWaveList[i].type, // type
        mWaveList[i].hp, // HP(を補正する)
        mWaveList[i].color,
        mGameObject, // 親グループ
        mWaveList[i].positionX, // xの位置
        mWaveList[i].positionY, // yの位置
        mWaveList[i].isBoss, // ボスですか
        mWaveList[i].hasFever, // フィーバーをする？
        mWaveList[i].hasSkill, // スキルします？
        mWaveList[i].hasCoin, // コイン付与です？
        mWaveList[i].mTreasureBoxesId // ごほうび
      );
      // The cast happens before the division, so a stored speed of 60 becomes 0.6.
      float pSpeed = (float)mWaveList[i].speed / 100;
      setGroupObjects (mGameObject, pSpeed);
      // Spreads the wave over frames, one group per frame.
      yield return null;
    } // モンスターを出現させるループ
  }

  void setMapData () {
    // イベントデータを読み込む
    var _gameCtrl = GameCtrl.GetInstance();
    // The rotation tutorial scene takes its stage from the tutorial mission; otherwise the event
    // flag picks an event stage or a normal stage, and the id chosen here drives every later wave
    // lookup.
    if(_gameCtrl._IsTutorial&&_gameCtrl._GameMgr._TutorialManager.mScene == "battleRotation"){
      isEvent = false;
      MStages _mStage = mDataCtrl.getStageList(_gameCtrl.tutorialMission)[0];
      Debug.Log(_mStage.id);
      mStagesId = _mStage.id;
      isMapLoaded = true;
    }else{
      if(_gameCtrl._GameMgr._isEventStage){
        isEvent = true;
        TEventStages _tEventStage = _gameCtrl.getEventStage();
        Debug.Log("EVENT "+ _tEventStage.name );
        mStagesId = _tEventStage.id;
        isMapLoaded = true;
      }else{
        isEvent = false;
        MStages _mStage = _gameCtrl.getStage();
        Debug.Log(_mStage.id);
        mStagesId = _mStage.id;
        isMapLoaded = true;
      }
    }
  }

  public void removeGroupFromList(BattleMonsterGroup pGroup) {
    monsterGroupList.Remove (pGroup);
  }

  void setGroupObjects (GameObject pGroupObject, float pSpeed) {
    // Every group is set to straight-line movement; the list entry added below is what lets stop,
    // restart and removeGroupFromList reach it.
    pGroupObject.GetComponent<BattleMonsterGroup>().init (1, 1, pSpeed, 8);
    pGroupObject.GetComponent<BattleMonsterGroup>().setStraightOnly ();
		pGroupObject.transform.parent = _monstersContainer.transform;
    monsterGroupList.Add(pGroupObject.GetComponent<BattleMonsterGroup>());
  }

  GameObject instantiateGroup () {
    GameObject mGroup = Instantiate(mMonsterGroup, mMonsterGroup.transform.position, mMonsterGroup.transform.rotation) as GameObject;
    // Hands this manager to the new group by message, so any component on it with a
    // setMonsterManager method receives it.
    mGroup.SendMessage(SET_MONSTER_MANAGER, this);
    return mGroup;
  }

  /**
   * モンスターをキャストしているクラス
   */
  void instantiateMonstersPlus 
  (
    int pMonsterID, // monster id
    int pMonsterType, // 種類
    int pHp, // HP
    int pAttr, // monster attribute
    GameObject pParentObj, // かいこ置き場
    float pXPos = 0, // xの位置
    float pYPos = 0, // yの位置
    int pIsBoss = 0, // ボスかどうか
    int pHasFever = 0, // feverあるか
    int pHasSkill = 0, // Skillあるか
    int pHasCoin = 0, // コインをくれるか
    int pMTreasureBoxesId = 0 // ごほうび
  ) {
    hitPoint = pHp;
    // Wave data numbers types from 1, while the prefab array is indexed from 0; type 1 selects
    // prefab 0.
    pMonsterType--;
    Debug.Log(pMonsterType);
    Debug.Log(_MONSTER_LIST.Count);
    GameObject[] _monsters = _MONSTER_LIST[0];
    // The incoming attribute is replaced by one derived from the monster id: id 7 gives (7-1)%5 =
    // 1, passed on as attribute 2, so attributes cycle through 1 to 5.
    pAttr = (pMonsterID - 1) % 5;
    // Columns step left from START_POSITION and lanes step up, with z equal to y; x 2 and y 1 give
    // (-31, 2, 2). The rotation comes from the public _monsters array at the same index, which the
    // local variable shadows.
    GameObject _monster = Instantiate(_monsters[pMonsterType], new Vector3(START_POSITION - pXPos * WIDTH_OF_COLUMN, pYPos * HEIGHT_OF_LANE, pYPos * HEIGHT_OF_LANE), this._monsters[pMonsterType].transform.rotation) as GameObject;
    _monster.transform.parent = pParentObj.transform;
    BattleMonsterBase _monsterInstance = _monster.GetComponent<BattleMonsterBase>();
    // Any nonzero flag from the wave data counts as true, here and for fever, skill and coin.
    _monsterInstance.isBossEnemy = !(pIsBoss == 0) ? true : false;
    _monsterInstance.setEnemyChara (pMonsterID);
    _monsterInstance.hasFever = !(pHasFever == 0) ? true : false;
    _monsterInstance.hasSkill = !(pHasSkill == 0) ? true : false;
    _monsterInstance.hasCoin = !(pHasCoin == 0) ? true : false;
    _monsterInstance.setTreasureBoxId (pMTreasureBoxesId);
    Debug.Log ("pMonsterType :" + pMonsterType + "monsterHP :" + hitPoint);
    _monsterInstance.setAttribute (pAttr + 1);
    _monsterInstance.setHP(hitPoint);
    // モンスターをグループに届ける
      _monsterInstance.setTestMonsterGroup (pParentObj);
  }



  public void deadLineEffect(){

    // すでにモーション中ならば !
    if(isDeadLineMotion){
      return;
    }

		// The speed lines are looked up lazily and their rest position is recorded before the
		// knock-back moves them.
		if (_speedLines == null){
			_speedLines = GameObject.Find("SpeedLines");
			_speedLinesDefaultPosition = _speedLines.transform.position;
      Debug.Log(_speedLines.name+":object");
		}

    // モーション中とします
    isDeadLineMotion = true;      
    StartCoroutine(deadLineEffectFlow());

  }


  IEnumerator showDeadLineText () {

    if (alertLabel == null){
      alertLabel = GameObject.Find("danger");
    }
    if (alertFrame == null){
      alertFrame = GameObject.Find("deadline_frame");
    }
    if (alertDeadLine == null){
        alertDeadLine = GameObject.Find("deadLine");
    }
    // Switches the label to sprite 1, the "go" image per the field notes, and shows the frame;
    // stopAlert puts sprite 0 back.
    alertLabel.GetComponent<SpriteRenderer>().sprite = alertSprites[1];
    alertFrame.renderer.enabled = true;
		iTween.ShakeScale(alertLabel, iTween.Hash("amount", new Vector3(2.0f, 2.0f, 0f),"time",1.0f));

		// 待機
		yield return new WaitForSeconds(1.0f);


  }

	IEnumerator playMonsterAttackMotion(){
		
		// モンスターたちを揺らす
		foreach( BattleMonsterGroup mg in monsterGroupList){
			// Shakes every registered group sideways for 0.5 s, matching the wait below.
			iTween.ShakePosition(mg.gameObject, iTween.Hash("x",1.0f,"time",0.5f));
		}
		// 待機
		yield return new WaitForSeconds(0.5f);
		
	}

  // パカーンアニメーション
  public void actionBarrier(){

    Debug.Log("actionBarrier");
    if (_Barrier == null){
      _Barrier = GameObject.Find("barrier");
    }
    // The barrier's color before the flash is kept so EndFlush can restore it.
    barrierColor = _Barrier.GetComponent<SpriteRenderer>().color;
    // Five 0.3 s tweens start at 0, 0.31, 0.62, 0.93 and 1.24 s, alternating from the saved alpha
    // to 1 and back, so the flash lasts about 1.54 s and ends at alpha 1 until EndFlush runs.
    iTween.ValueTo(gameObject,iTween.Hash(
        "from", barrierColor.a,
        "to", 1.0f,
        "time", 0.3f,
        "onupdate", "Flush"
    ));

    // 次 breath
    iTween.ValueTo(gameObject,iTween.Hash(
        "from", 1.0f,
        "to", barrierColor.a,
        "time", 0.3f,
        "delay", 0.31f,
        "onupdate", "Flush"
    ));

    iTween.ValueTo(gameObject,iTween.Hash(
        "from", barrierColor.a,
        "to", 1.0f,
        "time", 0.3f,
        "delay", 0.62f,
        "onupdate", "Flush"
    ));

    iTween.ValueTo(gameObject,iTween.Hash(
        "from", 1.0f,
        "to", barrierColor.a,
        "time", 0.3f,
        "delay", 0.93f,
        "onupdate", "Flush"
    ));

     iTween.ValueTo(gameObject,iTween.Hash(
        "from", barrierColor.a,
        "to", 1.0f,
        "time", 0.3f,
        "delay", 1.24f,
        "onupdate", "Flush",
        "oncomplete", "EndFlush"
    ));




  }

  // 徐々に白
  void Flush(float value){
    if (_Barrier == null){
      _Barrier = GameObject.Find("barrier");
    }
    // The tween only supplies alpha, so the barrier is drawn white while it flashes whatever its
    // tint was.
    _Barrier.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,value);
  }
  void EndFlush(){
    if (_Barrier == null){
      _Barrier = GameObject.Find("barrier");
    }
    _Barrier.GetComponent<SpriteRenderer>().color = barrierColor;
  }


  // DeadLineエフェクト パラメータ
  public IEnumerator deadLineEffectFlow () {
    

    // DeadLineエフェクト ちょっと下がるやーつ
    float knockBackTime = 0.5f;
    float knockBackDistance = -10.0f;
    float knockBackShake = 0.8f;


    // 障害前処理
    stopMotion();
    actionBarrier();
    _BattleGameManager._BattleGameCtrl.isBtnActive = false;
    
    // Boyくんバリアのためのフラグセッティング
    _BattleGameManager._teamGirlsCtrl._boyExchange.startMotionBarrier();

    // デッドライン文字演出
    yield return StartCoroutine(showDeadLineText());

		// モンスターだって演出
		yield return StartCoroutine(playMonsterAttackMotion());
    
    // ライフは減ってゲームオーバー問題
    _BattleGameManager.loseLife();
    _BattleGameManager._ScoreManager.countUpTimesReachedDeadLine();
    
    // 全体枠
    Debug.Log("deadline effect called!");
    if (_redBlinkSpriteBlinkAction == null){
        _redBlinkSpriteBlinkAction = GameObject.Find("RedBlinkSprite").GetComponent<BlinkAction>();
    }
    _redBlinkSpriteBlinkAction._AlphaFlash = true;
    _redBlinkSpriteBlinkAction._AlphaFadeOut = false;
    _redBlinkSpriteBlinkAction.gameObject.renderer.enabled = true;
    // ノックバック処理
    _BattleGameManager._teamGirlsCtrl.damageAnimation (knockBackTime);
    // The whole monster container is pushed 10 units left while the camera shakes; the push is not
    // undone later.
    iTween.MoveBy(_monstersContainer,iTween.Hash("x",knockBackDistance,"time",knockBackTime));    
    iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("x",knockBackShake,"y",knockBackShake,"time",knockBackTime));
    // Speed lines slide for 1 s and fade out after 0.5 s, then are snapped back and faded in
    // below.
    iTween.MoveBy(_speedLines, iTween.Hash("x",_speedLineMoveValue,"time",knockBackTime*2));
    iTween.FadeTo(_speedLines, iTween.Hash("a",0,"delay",knockBackTime,"time",knockBackTime));
    // This tween carries no target position and is used to call stopAlert on this object once its
    // 0.6 s run ends.
    iTween.MoveTo(gameObject, iTween.Hash("time", knockBackTime + 0.1f, "oncomplete","stopAlert"));
    _BattleGameManager._teamGirlsCtrl._boyExchange.startMotionFlying();
    for (int i = 0; i < _BattleGameManager._teamGirlsCtrl._girlCtrl.Count; i++) {
      _BattleGameManager._teamGirlsCtrl._girlCtrl[i].startMotionDamage ();
    }

    yield return new WaitForSeconds(knockBackTime);

    _BattleGameManager._teamGirlsCtrl._boyExchange.startMotionLanding();
    yield return new WaitForSeconds (knockBackTime);


    // 初期位置に戻して
    if (_redBlinkSpriteBlinkAction == null){
      _redBlinkSpriteBlinkAction = GameObject.Find("RedBlinkSprite").GetComponent<BlinkAction>();
    }

    for (int i = 0; i < _BattleGameManager._teamGirlsCtrl._girlCtrl.Count; i++) {
      _BattleGameManager._teamGirlsCtrl._girlCtrl[i].ResetAnimationSpeed();
    }
    _redBlinkSpriteBlinkAction._AlphaFadeOut = true;
    _redBlinkSpriteBlinkAction._AlphaFlash = false;
    _redBlinkSpriteBlinkAction.gameObject.renderer.enabled = false;

    // スピードラインエフェクトが瞬間移動するので・・・
    _speedLines.transform.position = _speedLinesDefaultPosition;
    iTween.FadeTo(_speedLines, iTween.Hash("a",1,"time",knockBackTime));

    restartMotion();
    _BattleGameManager._BattleGameCtrl.isBtnActive = true;
    for (int i = 0; i < _BattleGameManager._teamGirlsCtrl._girlCtrl.Count; i++) {
      _BattleGameManager._teamGirlsCtrl._girlCtrl[i].startMotionNormal();
    }
    yield return new WaitForSeconds (knockBackTime);
    _BattleGameManager._teamGirlsCtrl._boyExchange.startMotionStanding();
    // Cleared last, after standing starts, so the whole sequence takes about 3 s before another
    // hit is accepted.
    isDeadLineMotion = false;


  }


  /**
   * モンスターを止める処理
   */
  public void stopMonstersComingForward(){
    // Only halts movement; animations and the girls' shooting keep running.
    foreach(BattleMonsterGroup mg in monsterGroupList) {
      mg.isStartMoving = false;
    }
  }

	/**
	 * まぁモンスターを止める奴やねんけどアニメーションも止めるのが使い分けやねん
	 */
	public void skiiStopMotion(){
		foreach(BattleMonsterGroup mg in monsterGroupList) {
			mg.isStartMoving = false;			
			// Unlike stopMotion, this also freezes animations but leaves the girls shooting;
			// skillRestartMotion undoes it.
			mg.stopMonsterAnimation();
		}
	}

	/**
	 * スキル用
	 */
	public void skillRestartMotion(){
		foreach(BattleMonsterGroup mg in monsterGroupList) {
			mg.isStartMoving = true;
			mg.startMonsterAnimation();
		}
	}

  /**
   * モンスターの動きを停止する
   */
  public void stopMotion(){
    foreach(BattleMonsterGroup mg in monsterGroupList) {
      mg.isStartMoving = false;
    }
    // Besides halting groups, this stops the girls shooting and locks their movement;
    // restartMotion reverses all three.
    _BattleGameManager._teamGirlsCtrl.callStopShooting();
    _BattleGameManager._teamGirlsCtrl.isDisabledToMove = true;
  }


  /**
   * モンスターの動きを再生
   */
  public void restartMotion(){
    foreach(BattleMonsterGroup mg in monsterGroupList) {
      mg.isStartMoving = true;
    }
    _BattleGameManager._teamGirlsCtrl.callStartShooting();
    _BattleGameManager._teamGirlsCtrl.isDisabledToMove = false;
  }


  /**
   *　デッドラインのアラートを止める
   *  中、枠、線、文字、個別に非表示
   */
  public void stopAlert(){
    if (alertLabel == null){
        alertLabel = GameObject.Find("danger");
    }
    if (alertFrame == null){
        alertFrame = GameObject.Find("deadline_frame");
    }
    if (alertDeadLine == null){
        alertDeadLine = GameObject.Find("deadLine");
    }
    isAlertRinging = false;
    alertLabel.renderer.enabled = false;
    alertFrame.renderer.enabled = false;
    // チュートリアルのためのif文
    if(GameCtrl.GetInstance()._IsTutorial){
      // In the tutorial's deadline-life scene the deadline line stays visible after the alert;
      // everywhere else it is hidden.
      if(_BattleGameManager.mTutorialManager.mScene == "battleDeadlineLife"){
        alertDeadLine.renderer.enabled = true;
      }else{
        alertDeadLine.renderer.enabled = false;
      }
    }else{
      alertDeadLine.renderer.enabled = false;
    }
    alertLabel.GetComponent<SpriteRenderer>().sprite = alertSprites[0];
  }


  public void startAlert(){

    if (alertLabel == null){
      alertLabel = GameObject.Find("danger");
    }
    if (alertDeadLine == null){
        alertDeadLine = GameObject.Find("deadLine");
    }
    isAlertRinging = true;
    // Shows only the label and the deadline line; the frame is shown by showDeadLineText.
    alertLabel.renderer.enabled = true;
    alertDeadLine.renderer.enabled = true;
  }




  public void BackContainr () {
    Debug.Log("BackContainr");
    stopMotion();
    iTween.MoveBy(_monstersContainer,iTween.Hash("x",-10.0f,"time",0.50f));
    // Started by name, so it can also be stopped by name.
    StartCoroutine("EndBackContainr");
  }

  public IEnumerator EndBackContainr () {
    // Matches the 0.5 s push above before motion resumes and the red overlay is turned off.
    yield return new WaitForSeconds(0.5f);
    restartMotion();

        if (_redBlinkSpriteBlinkAction == null){
            _redBlinkSpriteBlinkAction = GameObject.Find("RedBlinkSprite").GetComponent<BlinkAction>();
        }
        _redBlinkSpriteBlinkAction._AlphaFadeOut = true;
        _redBlinkSpriteBlinkAction._AlphaFlash = false;
        _redBlinkSpriteBlinkAction.gameObject.renderer.enabled = false;


  }

}
