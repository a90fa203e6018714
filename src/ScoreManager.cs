/*
 * Tracks kill combos, per-type kill tallies and a clear timer during a battle, then turns them
 * into a score and a rank. Each kill reported through startScoreMethod starts or extends a combo.
 * Update drains the combo countdown each frame, and when it runs out resetCombo records the best
 * combo and fades the combo display. createKillText tallies combo, color and danger kills and
 * spawns one to three floating labels at the kill position. startTimer and stopTimer bracket the
 * clear time, and a combo still running is counted in maxComboCount only once stopTimer runs.
 * getTotalScore sums the base, color, combo and no-damage parts, and getClearRank measures that
 * total against getMaxScore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour {
	/// <summary>
	/// Start replaces any inspector value with the component on this same GameObject; the score
	/// getters read the stage id and event flag through it.
	/// </summary>
	public BattleGameManager _battleGameManager;

	public GameObject _comboText;
	/// <summary>
	/// If left unassigned, countUpCombo fetches this from _comboText the first time a combo number
	/// is shown.
	/// </summary>
	public BmpFontNum _comboNum;

	public GameObject _rankObj;

	public GameObject[] _comboSpriteObj;

	public Sprite[] _comboNumberSprite;

	public Sprite[] _rankSprite;
	
	public TextMesh _scoreText;
	public TextMesh _scoreResultText;

	public GameObject _KillText;

	/// <summary>
	/// These tallies appear on _scoreText; color_kill also includes boss color kills, which
	/// getColorBonus subtracts out again.
	/// </summary>
	private int combo_kill;
	private int color_kill;
	private int danger_kill;

	private ItemManager _itemManager;

	private float scaleUp  = 1.2f;
	private float shakeTime = 0.2f;
	private Vector3 defaultScale;

	/// <summary>
	/// comboCount is the number of kills in the current combo, and comboTimer is the seconds left
	/// before that combo ends.
	/// </summary>
	private int comboCount;
	private bool isComboNow;
	private float comboTimer;

	private float score_time;

	/// <summary>
	/// Each kill resets comboTimer to this many seconds, so kills must come less than 5 s apart to
	/// keep a combo going.
	/// </summary>
	private float COMBO_TIMER_MAX =  5;
	private float DANGER_KILL_BONUS = 5;
	private float COLOR_KILL_BONUS = 5;
	private float COMBO_KILL_BONUS = 5;
	/// <summary>
	/// stopTimer sets this to score_time truncated to two decimals.
	/// </summary>
	public  float SCORE_CLEAR_TIME;
	private int BASE_SCORE_KILL_PER_MONSTER = 50;
	private int BONUS_COLOR_KILL_PER_MONSTER = 50;
	private int BASE_SCORE_KILL_PER_MONSTER_BOSS = 500;
	private int BONUS_COLOR_KILL_PER_MONSTER_BOSS = 500;
	/// <summary>
	/// Besides being the no-damage bonus, this amount is added to the rank 0 and rank 1 thresholds
	/// in getClearRank.
	/// </summary>
	private int BONUS_NO_DAMAGE_VALUE = 1000;
	public  int maxComboCount;
	private int damageCount;

	private bool isTimerRunning;

	/// <summary>
	/// Each new kill label overwrites these fields, so they only refer to the latest instances.
	/// </summary>
	private GameObject aObj;
	private GameObject aObj2;
	private GameObject aObj3;

	public int bossMonsterKillCount;
	public int bossMonsterColorKillCount;

	void Start(){
		//Controller get
		_battleGameManager = this.GetComponent<BattleGameManager>();
		_itemManager = this.GetComponent<ItemManager>();
		defaultScale = _comboText.transform.localScale;
	}

	/// <summary>
	/// エントリーポイント
	/// </summary>
	public void startScoreMethod(Vector3 deadMonsterPosition,bool pIsInDangerZone,bool pIsKilledWithSameColor = false,bool pIsBossEnemy = false){
		// Boss tallies let the score getters price boss kills at the boss rates instead of the
		// per-monster rates.
		if(pIsBossEnemy){
			bossMonsterKillCount++;

			if(pIsKilledWithSameColor){
				bossMonsterColorKillCount ++;
			}
		}

		//----------------------------------
		// Combo を数えていなければ、新規にカウントを開始
		if (!isComboNow) {
			// Starting the combo before counting up means the first kill of a combo leaves
			// comboCount at 1, so createKillText does not flag it; a second kill within 5 s gives
			// 2 and counts as a combo kill.
			startCombo();
		}
		//	Combo 更新
		countUpCombo();
		
		createKillText(comboCount,pIsKilledWithSameColor,pIsInDangerZone,deadMonsterPosition);
	}
	/// <summary>
	/// コンボの計測終始
	/// </summary>
	private void startCombo(){
		isComboNow = true;
		comboTimer = COMBO_TIMER_MAX;
	}

	/// <summary>
	/// Called from Update once the countdown expires. Example: a combo of 7 with maxComboCount 4
	/// raises the maximum to 7 before the count is cleared.
	/// </summary>
	private void resetCombo(){
		// maxComboCount changes here when a combo ends, and in stopTimer for a combo still running
		// at the clear.
		if (comboCount > maxComboCount) {
			maxComboCount = comboCount;
		}
		comboTimer = 0;
		comboCount = 0;
		isComboNow = false;
		for (int i = 0; i < _comboSpriteObj.Length; i++) {
			iTween.FadeTo(_comboSpriteObj[i], iTween.Hash("a",0,"time",shakeTime));
		}
		// The hash gives no destination; the tween is used for its oncomplete, which calls
		// setComboTextFadeTo on this object after shakeTime.
		iTween.MoveTo(this.gameObject, iTween.Hash("oncomplete", "setComboTextFadeTo", "time", shakeTime));
		
	}

	/// <summary>
	/// The sprites are set back to full opacity after the text is hidden, so the next combo appears
	/// visible.
	/// </summary>
	private void setComboTextFadeTo(){
		_comboText.SetActive(false);
		for (int i = 0; i < _comboSpriteObj.Length; i++) {
			iTween.FadeTo(_comboSpriteObj[i], iTween.Hash("a",1f,"time",shakeTime));
		}
	}
	/// <summary>
	/// Combo 更新
	/// </summary>
	private void countUpCombo(){
		comboCount ++;
		comboTimer = COMBO_TIMER_MAX;

		// A single kill is not shown as a combo; the text first appears at the second kill.
		if (comboCount <= 1) return;
		_comboText.SetActive (true);

		if (_comboNum == null) {
			_comboNum = _comboText.GetComponent<BmpFontNum> ();
		}
		_comboNum.ChangeNum(comboCount);
		iTween.ShakeScale(_comboText,iTween.Hash("amount",new Vector3(scaleUp,scaleUp,scaleUp),"time",shakeTime));

	}

	void Update () {
		if (isComboNow) {
			comboTimer -= Time.deltaTime;
			// Example: a kill at time 0 sets the timer to 5; with no further kill, resetCombo runs
			// on the first frame at or after 5 s.
			if (comboTimer <= 0) {
				resetCombo();
			}
		}
		if (isTimerRunning) {
			score_time += Time.deltaTime;
		}
		// The live score text is rebuilt every frame, even while the timer is stopped.
		updateScoreText();
	}
	/// <summary>
	/// リザルトのスコアテキストを作成
	/// </summary>
	private void updateScoreText(){
		_scoreText.text = "CLEAR TIME : "+ score_time.ToString("F2")+
						 "\nMAX COMBO : "+ maxComboCount +
						"\nDEADLINE COUNT : " +damageCount +
						 "\nCOMBO KILL: "+combo_kill +
						 "\nCOLOR KILL: "+color_kill +
						 "\nDANGER KILL: "+danger_kill;
	}

	public void countUpTimesReachedDeadLine(){
		damageCount++;
		Debug.Log("SCORE_TIMES_REACHED_LINE count up!! :" + damageCount);
	}

	public void startTimer(){
		isTimerRunning = true;
	}

	public void stopTimer(){
		isTimerRunning = false;
		if (comboCount > maxComboCount) {
			maxComboCount = comboCount;
		}

		SCORE_CLEAR_TIME = score_time;
		// This truncates rather than rounds. Example: 12.3456 becomes 1234.56, then 1234, then
		// 12.34 after the division.
		SCORE_CLEAR_TIME = (int)(SCORE_CLEAR_TIME * 100);
		SCORE_CLEAR_TIME = SCORE_CLEAR_TIME / 100;
				Debug.Log ("CLEAR TIME : " + SCORE_CLEAR_TIME +
						"MAX COMBO  : " + maxComboCount +
						"COUNT DEADLINE REACHED : " + damageCount);
		_scoreResultText.text = "CLEAR TIME : " + SCORE_CLEAR_TIME.ToString("F2") +
						"\nMAX COMBO : " + maxComboCount +
						"\nDEADLINE COUNT : " + damageCount;
	}

	public void createKillText(int pComboCount, bool pColorFlag , bool pDangerFlag, Vector3 deadMonsterPosition){
		// The weights 1, 3 and 5 give every combination a distinct sum (1, 3, 4, 5, 6, 8, 9); a
		// sum of 0 hits default and shows no label.
		int scoreFlag = 0;

		if(pComboCount > 1){
			scoreFlag+=1;
			combo_kill ++;
		}
		if(pColorFlag){
			scoreFlag+=3;
			color_kill++;
		}
		if(pDangerFlag){
			scoreFlag+=5;
			danger_kill++;
		}
		Debug.Log("**********count**********" +scoreFlag);

		switch(scoreFlag){
		case 1:
			singleText(deadMonsterPosition,"ComboKILL");
			Debug.Log("Combo");
			break;
		case 3:
			singleText(deadMonsterPosition,"ColorKILL");
			Debug.Log("Color");
			break;
		case 4:
			StartCoroutine(doubleText(deadMonsterPosition,"ComboKILL","ColorKILL"));
			Debug.Log("Combo + Color");
			break;
		case 5:
			singleText(deadMonsterPosition,"DangerKILL");
			Debug.Log("Danger");
			break;
		case 6:
			StartCoroutine(doubleText(deadMonsterPosition,"ComboKILL","DangerKILL"));
			Debug.Log("Combo + Danger");
			break;
		case 8:
			StartCoroutine(doubleText(deadMonsterPosition,"ColorKILL","DangerKILL"));
			Debug.Log("Color + Danger");
			break;
		case 9:
			StartCoroutine(tripleText(deadMonsterPosition,"ComboKILL","ColorKILL","DangerKILL"));
			Debug.Log("Combo +Color + Danger");
			break;
		default:
			break;
		}
	}

	public void singleText(Vector3 deadMonsterPosition,string pStr){
		aObj = Instantiate(_KillText) as GameObject;
		// The new instance has no parent, so this local position equals the world position of the
		// kill.
		aObj.transform.localPosition = new Vector3(deadMonsterPosition.x,deadMonsterPosition.y,deadMonsterPosition.z);
		aObj.GetComponent<KillTextCtrl>().setText(pStr);
	}

	public IEnumerator doubleText(Vector3 deadMonsterPosition , string pStr , string pStr2){
		aObj = Instantiate(_KillText) as GameObject;
		aObj.transform.localPosition = new Vector3(deadMonsterPosition.x,deadMonsterPosition.y,deadMonsterPosition.z);
		aObj.GetComponent<KillTextCtrl>().setText(pStr);
		
		// The 0.4 s wait staggers the labels, so they appear one after another rather than stacked
		// at once.
		yield return new WaitForSeconds(0.4f);
		
		aObj2 = Instantiate(_KillText) as GameObject;
		aObj2.transform.localPosition = new Vector3(deadMonsterPosition.x,deadMonsterPosition.y,deadMonsterPosition.z);
		aObj2.GetComponent<KillTextCtrl>().setText(pStr2);
	}
	
	public IEnumerator tripleText(Vector3 deadMonsterPosition , string pStr,string pStr2,string pStr3){
		aObj = Instantiate(_KillText) as GameObject;
		aObj.transform.localPosition = new Vector3(deadMonsterPosition.x,deadMonsterPosition.y,deadMonsterPosition.z);
		aObj.GetComponent<KillTextCtrl>().setText(pStr);

		yield return new WaitForSeconds(0.4f);

		aObj2 = Instantiate(_KillText) as GameObject;
		aObj2.transform.localPosition = new Vector3(deadMonsterPosition.x,deadMonsterPosition.y,deadMonsterPosition.z);
		aObj2.GetComponent<KillTextCtrl>().setText(pStr2);

		yield return new WaitForSeconds(0.4f);
		
		aObj3 = Instantiate(_KillText) as GameObject;
		aObj3.transform.localPosition = new Vector3(deadMonsterPosition.x,deadMonsterPosition.y,deadMonsterPosition.z);
		aObj3.GetComponent<KillTextCtrl>().setText(pStr3);
	}

	/// <summary>
	/// Each part is recomputed on every call; getComboBonus calls getMonsterScore and getColorBonus
	/// again internally.
	/// </summary>
	public int getTotalScore(){
		int totalScore = 0;
		
		int monsterScore = getMonsterScore();
		int colorBonus = getColorBonus();
		int comboBonus = getComboBonus();
		int noDamageBonus = getNodamageBonus();
		Debug.LogWarning(monsterScore + ";" + colorBonus + ";" + comboBonus + ";" + noDamageBonus);
		totalScore = monsterScore + colorBonus + comboBonus + noDamageBonus;
		return totalScore;
	}

	/// <summary>
	/// The returned value is twice getMonsterScore. Example: 20 monsters and no boss kill give 1000
	/// + 1000 = 2000.
	/// </summary>
	public int getMaxScore(){
		int maxScore = 0;
		
		int monsterScore = getMonsterScore();

		//コンボマックス等を考えて、colorBonus + monsterScoreぐらいが最高得点
		int monsterBase = monsterScore;

		int totalMonstersCount = 0;
		DataCtrl dataCtrl = new DataCtrl ();
		int stageID = _battleGameManager._monsterManager.mStagesId;
		if ( ! _battleGameManager.isEventStage) {
			totalMonstersCount = dataCtrl.getTotalMonsterCount (stageID);
		}else {
			totalMonstersCount = dataCtrl.getEventTotalMonsterCount (stageID);
		}

		totalMonstersCount = dataCtrl.getTotalMonsterCount (stageID);

		maxScore = monsterScore + monsterBase;

		return maxScore;
	}

	/// <summary>
	/// The base score comes from the stage's total monster count, not from counted kills. Example:
	/// 20 monsters with 1 boss killed gives 19 × 50 + 1 × 500 = 1450.
	/// </summary>
	public int getMonsterScore(){
		int zakoKillScore = 0;

		int totalMonstersCount = 0;
		DataCtrl dataCtrl = new DataCtrl ();
		int stageID = _battleGameManager._monsterManager.mStagesId;

		if ( ! _battleGameManager.isEventStage) {
			totalMonstersCount = dataCtrl.getTotalMonsterCount (stageID);
		}else {
			totalMonstersCount = dataCtrl.getEventTotalMonsterCount (stageID);
		}
		//取って来たMonster数からボス分(通常倒すと発生するModel)　を引く
		int zakoMonsters = 0;
		zakoMonsters = totalMonstersCount - bossMonsterKillCount;

		int bossKillScore = 0;

		zakoKillScore = zakoMonsters * BASE_SCORE_KILL_PER_MONSTER ;

		if (bossMonsterKillCount > 0) {
			bossKillScore = bossMonsterKillCount * BASE_SCORE_KILL_PER_MONSTER_BOSS;
		}

		Debug.Log ("BASE_SCORE_KILL_PER_MONSTER" + BASE_SCORE_KILL_PER_MONSTER);
		Debug.Log ("BASE_SCORE_KILL_PER_MONSTER_BOSS" + BASE_SCORE_KILL_PER_MONSTER_BOSS);
		Debug.Log ("zakoKillScore" + zakoKillScore);
		Debug.Log ("bossKillScore" + bossKillScore);
		return zakoKillScore + bossKillScore;
	}

	public int getColorBonus(){
		int zakoColorKillScore;
		int bossColorKillScore=0;
		
		int zakoColorKillCount;
		
		// Example: 6 color kills including 1 boss gives 5 × 50 + 1 × 500 = 750.
		zakoColorKillCount = color_kill - bossMonsterColorKillCount;
		zakoColorKillScore = zakoColorKillCount * BONUS_COLOR_KILL_PER_MONSTER;
		
		bossColorKillScore = bossMonsterColorKillCount * BONUS_COLOR_KILL_PER_MONSTER_BOSS;
		
		return zakoColorKillScore + bossColorKillScore;
		
	}

	public int getComboBonus(){
		int comboBonus = 0;
		int monsterSocore = getMonsterScore () + getColorBonus ();
		int totalMonstersCount = 0;

		DataCtrl dataCtrl = new DataCtrl ();
		int stageID = _battleGameManager._monsterManager.mStagesId;
		if ( ! _battleGameManager.isEventStage) {
			totalMonstersCount = dataCtrl.getTotalMonsterCount (stageID);
		}else {
			totalMonstersCount = dataCtrl.getEventTotalMonsterCount (stageID);
		}
		
		// The float cast avoids integer division. Example: a max combo of 10 out of 20 monsters
		// gives 0.5, so a base plus color of 2200 yields a bonus of 1100.
		float comboMagnification = maxComboCount / (float)totalMonstersCount;

		Debug.Log("maxComboCount : " +maxComboCount+ 
					"totalMonsters: " + totalMonstersCount +
					"comboMagnification: " +comboMagnification);

		comboBonus = (int)(monsterSocore * comboMagnification);

		Debug.Log("nomalScore : " + monsterSocore +
					"comboBonus: " + comboBonus);

		// Negative results, such as when the base score is negative, are clamped to 0.
		if (comboBonus <= 0 ) comboBonus = 0;

		return comboBonus;
	}

	public int getNodamageBonus(){
		if (damageCount == 0) {
			return BONUS_NO_DAMAGE_VALUE;
		}
		return 0;
	}

	/// <summary>
	/// Returns 0 for the best rank through 3 for the worst. Example: with maxScore 2000, a total
	/// above 2400 gives 0, above 2200 gives 1, above 1000 gives 2, and anything else gives 3.
	/// </summary>
	public int getClearRank(){
		int maxScore = getMaxScore ();
		int Num = 0;
		
		int monsterScore = getMonsterScore(); 
		int colorBonus = getColorBonus ();

		Num = getTotalScore ();
		
		if (Num > maxScore * 0.7f + BONUS_NO_DAMAGE_VALUE) {
			return 0;
		}else if (Num > maxScore * 0.6f + BONUS_NO_DAMAGE_VALUE) {
			return 1;
		}else if (Num > maxScore * 0.5f) {
			return 2;
		}else{
			return 3;
		}
	}
}
