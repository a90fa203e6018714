/*
 * Runs both result windows. SetParam starts ClearStage, which plays the clear mark, rank-up and
 * user experience animations and builds one ResultIcon per non-helper character. ClearStage then
 * waits on the new-character alert and each side-story check before setting isEndSetParam on
 * StageClearResult. SetRank fills the second window with item icons, coins, the score breakdown
 * and the clear-rank mark. Steps that depend on other objects spin on flags set by public or alert
 * callbacks, so each step continues only once its callback arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageResultWindow : MonoBehaviour
{
	
	public StageClearResult mStageClearResult;
	
	public BmpFontNum _expPoint;
	public BmpFontNum _rankPoint;
	public BmpFontNum _nextLevelPoint;
	
	public GameObject CharacterList;
	public GameObject CharacterIcon;
	public GameObject ExpGauge;
	
	public GameCtrl mGameCtrl;
	public BattleGameManager mBattleGameManager;
	public ScoreManager mScoreManager;
	
	public CharacterEntity[] mCharacterEntity;
	
	public GameObject _CleraMark;
	public GameObject _RankUp;
	public GameObject _LoveLevelUp;
	
	/// <summary>
	/// Seconds between ClearStage steps. StageClearResult sets it to 0 on an early touch, which
	/// affects only waits created after that.
	/// </summary>
	public float flowIntervalTime = 1.0f;
	
	public bool isCheckCallBackSideStoryUnlocked = false;
	private bool isUnlockedCheckComplete = false;

	public BmpFontNum _getCoin;

	public GameObject ItemIcon;
	public GameObject _ItemWindow;


	
	public GameObject _MonsterPoint;
	public GameObject _ColorPoint;
	public GameObject _ComboPoint;
	public GameObject _NoDamagePoint;
	public BmpFontNum _TotalPoint;
	public GameObject _RankMark;
	
	public Sprite[] RankMark;
	public Sprite[] Item;
	public void SetParam (GameCtrl aGameCtrl, BattleGameManager aBattleGameManager, ScoreManager aScoreManager, StageClearResult aStageClearResult)
	{
		this.mStageClearResult = aStageClearResult;

		mGameCtrl = aGameCtrl;
        mBattleGameManager = aBattleGameManager;
        mScoreManager = aScoreManager;
        // The same character array drives both the icon row and the side-story checks.
        mCharacterEntity = mBattleGameManager.firstSettingCharacterEntity;
		
		StartCoroutine( ClearStage() );
		
	}
	
	private IEnumerator ClearStage()
	{
		
		// Removes icons from any earlier run before CharacterExp adds new ones.
		foreach (Transform child in CharacterList.transform) {
			GameObject.Destroy (child.gameObject);
		}

        // Starts the gauge empty so that userExp grows it from zero.
        ExpGauge.transform.localScale = new Vector3(0f, ExpGauge.transform.localScale.y, ExpGauge.transform.localScale.z);

		//effect
		yield return StartCoroutine(cleraMarkEffect());
		
		yield return new WaitForSeconds(flowIntervalTime);
		
		//effect
		yield return StartCoroutine(rankUpEffect());

        // The extra wait keeps the rank-up badge on screen; it is hidden again after the
        // experience step.
        if (mBattleGameManager.isUserRankUp) {
            yield return new WaitForSeconds(flowIntervalTime);
        }

        //get User Exp
        yield return StartCoroutine(userExp());
        
        yield return new WaitForSeconds(flowIntervalTime);

        if (mBattleGameManager.isUserRankUp) {
            _RankUp.SetActive(false);
        }

        yield return new WaitForSeconds(flowIntervalTime);
		
		yield return StartCoroutine(CharacterExp());
		
		yield return new WaitForSeconds(flowIntervalTime);

		//unlcoked Character
		yield return StartCoroutine (unlockedCheck());
				
		//sideStory
		yield return StartCoroutine(sideStoryCheck());
		
		// StageClearResult's first touch advances only after this line, which runs once every step
		// above, including both alert waits, has finished.
		mStageClearResult.isEndSetParam = true;
		
		yield return null;
	}
	
	private IEnumerator cleraMarkEffect(){
		Vector3 defaultScale = _CleraMark.transform.localScale;
		
		// Pops from 1.5 times the current scale back to it over 1 s. The coroutine yields one
		// frame and does not wait for the tween.
		iTween.ScaleFrom( _CleraMark, iTween.Hash("scale", defaultScale * 1.5f, "time", 1f, "easetype",  iTween.EaseType.easeInOutElastic));
		
		yield return null;
	}
	
	private IEnumerator rankUpEffect(){
		if (mBattleGameManager.isUserRankUp){
			mGameCtrl._Audio.GetComponent<AudioCtrl>().playSE( 11, 1.0f );
			
			_RankUp.SetActive(true);
			_RankUp.transform.localScale = new Vector3(0f, 0f, 0f);
			// Grows from zero to 1.1 over 0.5 s. After that same wait, a second elastic tween
			// starts from 1.3 times the scale reached.
			iTween.ScaleTo ( _RankUp, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1f),"time", 0.5f, "easetype", iTween.EaseType.linear));
			
			yield return new WaitForSeconds(0.5f);
			
			Vector3 defaultScale = _RankUp.transform.localScale;
			iTween.ScaleFrom( _RankUp, iTween.Hash("scale", defaultScale * 1.3f, "time", 1f, "easetype",  iTween.EaseType.easeInOutElastic));
			
		}
		yield return null;
	}
	
	private IEnumerator userExp(){
		
		if (!mGameCtrl._GameMgr._isEventStage) {
			this._expPoint.ChangeNumAnimation(mBattleGameManager.mMStages.exp, 1f);
		} else {
			this._expPoint.ChangeNumAnimation(mBattleGameManager.mTEventStages.exp, 1f);
		}

		_rankPoint.ChangeNumAnimation(mGameCtrl.getPlayer().rank, 1f);
		// For example, expMax 500 and exp 320 show 180 to the next level and give a gauge target
		// of 0.64.
		int nextLevelValue = mGameCtrl.getPlayer().expMax - mGameCtrl.getPlayer().exp;
		_nextLevelPoint.ChangeNumAnimation(nextLevelValue, 1f);
		resultGaugeFadeIn(ExpGauge, (float) mGameCtrl.getPlayer().exp / (float) mGameCtrl.getPlayer().expMax );
		
		yield return null;
	}
	
	
	private IEnumerator CharacterExp(){
		
		int x = 0;
		for (int i=0; i < mCharacterEntity.Length; i++){
			
			CharacterEntity charaValue = mCharacterEntity[i];
			// tGunsId 0 marks the helper, which gets no icon here and no side-story check.
			if( charaValue.gunEntity.tGunsId == 0){
				Debug.Log("mCharacterEntity[" + i + "] is HELPER!" );
			} else {
			
				GameObject list   = GameObject.Instantiate(CharacterIcon) as GameObject;
				list.transform.parent = CharacterList.transform;

				float yPos = 0.2764772f;


				// x counts only placed icons, so helpers leave no gap: icons sit at -2, 0, 2, two
				// units apart.
				list.transform.localPosition = new Vector3( -2 + ( x * 2 ), yPos, -0.2f );
				list.GetComponent<ResultIcon>().initValue(mBattleGameManager, mCharacterEntity[i]);
				x++;
			}
		}
		
		yield return null;
	}
	
	private IEnumerator sideStoryCheck() {
		
		Debug.Log("sideStoryCheck");
		
		for (int i=0; i < mCharacterEntity.Length; i++){
			CharacterEntity charaValue = mCharacterEntity[i];
			if( charaValue.gunEntity.tGunsId == 0){
				continue;
			}
			if (charaValue.isLoveLevelUp == true) {
                // Cleared before each request so that the wait below needs a fresh
                // callBackSideStoryUnlocked. Characters are checked one at a time.
                isCheckCallBackSideStoryUnlocked = false;
				mGameCtrl.checkSideStory(charaValue.mCharactersId, charaValue.beforeLoveLevelUpLevel, charaValue.tCharactersLoveLevel, this.gameObject);
				yield return StartCoroutine(checkCallBackSideStoryUnlocked());
			}
		}
		yield return null;
	}
	
	private IEnumerator checkCallBackSideStoryUnlocked() {
		Debug.Log("checkCallBackSideStoryUnlocked");
		while (!isCheckCallBackSideStoryUnlocked) {
			Debug.Log("!isCheckCallBackSideStoryUnlocke");
			yield return null;
		}
	}
	
	public void callBackSideStoryUnlocked() {
		Debug.Log("callBackSideStoryUnlocked");
		this.isCheckCallBackSideStoryUnlocked = true;
	}

    // 新キャラ登場時のチェック
    private IEnumerator unlockedCheck()
    {
        // 0 means no character was unlocked. Otherwise the sequence stays here until
        // callbackUnlockedCheck runs.
        if( mBattleGameManager.mCharactersIdUnlockedThisStage != 0 ){
			isUnlockedCheckComplete = false;
			openUnlockedAlert( mBattleGameManager.mCharactersIdUnlockedThisStage, this.gameObject );
			while ( !isUnlockedCheckComplete ){
				yield return null;
			}
        }
    }
    
	public void openUnlockedAlert( int pMCharactersId, GameObject pCallBack ) {
        
		CharacterDataCtrl mCharacterDataCtrl = new CharacterDataCtrl();
		CharacterEntity mCharacterEntity = mCharacterDataCtrl.getTCharacterDataFromMCharacterId( pMCharactersId );
        //[キャラクター名] が仲間になりました。
		string titile = "新キャラクター解放！";
		string desc     = mCharacterEntity.mCharactersName + "が仲間になりました。";
		 
		string[] titleText = { titile, desc };
		
		string[] buttonArry = { "OK" };
		string[] methodArry  = { "callbackUnlockedCheck" };
		
		this.mGameCtrl._Audio.GetComponent<AudioCtrl>().playSE( 9, 1.0f );
		
		// The alert gets pCallBack with the method name callbackUnlockedCheck. unlockedCheck
		// passes this GameObject, whose callbackUnlockedCheck ends its wait.
		AlertViewCtrl.Instance.OpenView( titleText, pCallBack, buttonArry, methodArry, 60, 50, 1.5f, -16f);
	}
	
    private void callbackUnlockedCheck()
    {
		isUnlockedCheckComplete = true;
    }
	
	public void resultGaugeFadeIn( GameObject gauge, float fadeto ){

		float delaytime = 0.5f;		//gaugeのfadeinまでにひと呼吸
		float fadeInTime = 1f;
		
		gauge.transform.localScale = new Vector3(0f, gauge.transform.localScale.y, gauge.transform.localScale.z);
		iTween.ScaleTo (gauge, iTween.Hash ("x", fadeto, "time", fadeInTime, "delay", delaytime));
		
	}
	#region result2
	
	public void SetRank(GameCtrl aGameCtrl, BattleGameManager aBattleGameManager, ScoreManager aScoreManager)
	{
		mGameCtrl = aGameCtrl;
        mBattleGameManager = aBattleGameManager;
        mScoreManager = aScoreManager;
		ItemListSet(aBattleGameManager);
		
		
		if( !mGameCtrl._GameMgr._isEventStage ){
			_getCoin.ChangeNumAnimation(aBattleGameManager.mMStages.coin, 1.0f);
		}else{
			_getCoin.ChangeNumAnimation(aBattleGameManager.mTEventStages.coin, 1.0f);
		}
		
		_MonsterPoint.GetComponent<TextMeshControl>().ChangeNumTextAnimation( aScoreManager.getMonsterScore(), 1.0f);
		_ColorPoint	 .GetComponent<TextMeshControl>().ChangeNumTextAnimation( aScoreManager.getColorBonus(), 1.0f );
		_ComboPoint	 .GetComponent<TextMeshControl>().ChangeNumTextAnimation( aScoreManager.getComboBonus(), 1.0f );
		_NoDamagePoint.GetComponent<TextMeshControl>().ChangeNumTextAnimation( aScoreManager.getNodamageBonus(), 1.0f );
		_TotalPoint    .ChangeNumAnimation(aScoreManager.getTotalScore(), 1.0f);

		// getClearRank is used directly as an index, so RankMark needs an entry for every rank it
		// returns.
		_RankMark	   .GetComponent<SpriteRenderer>().sprite = RankMark[aScoreManager.getClearRank()];

		rankMarkEffect();
		
		
	}
	
	public void ItemListSet(BattleGameManager aBattleGameManager){
		
		// Removes icons from an earlier call before new ones are added.
		foreach( Transform child in  _ItemWindow.transform) {
				GameObject.Destroy(child.gameObject);
		}
		
		
		List<MTreasureBoxes> mMTreasureBoxObtained = aBattleGameManager._teamGirlsCtrl.mMTreasureBoxObtained;
		
		int i = 0;
		int n = 0;
		
        foreach (MTreasureBoxes treasureBox in mMTreasureBoxObtained)
        {
			
		
			GameObject list   = GameObject.Instantiate(ItemIcon) as GameObject;
			list.transform.parent = _ItemWindow.transform;
			
			//2個でその余りが0の時
			if ( mMTreasureBoxObtained.Count % 2 == 0){
				if ( i % 2 == 0){
					
					list.transform.localPosition = new Vector3( ( 2f * n) + 1f, 0f, -0.2f );
					
				} else {
					
					list.transform.localPosition = new Vector3( -2f * n  - 1f, 0f, -0.2f );
					n += 1;
					
				}
				//1つで0の場合
			} else if ( i == 0){
				
				list.transform.localPosition = new Vector3( 0f, 0f, -0.2f );
				//3以上
			}else if (i % 2 == 0){
				
				list.transform.localPosition = new Vector3( ( 2f * n) , 0f, -0.2f );
				
			}else{
				
				n += 1;
				list.transform.localPosition = new Vector3( -2f * n, 0f, -0.2f );
			}
			
			// Each icon picks its own sprite or bundle load from the box's itemType.
			list.GetComponent<ResuitItemIcon>().initValue(treasureBox);
			
			i += 1;
        }
		
	}
	

	
	public void SetWindow(bool window)
	{
		gameObject.SetActive (window);
	}
	
	public void rankMarkEffect(){

		
		Vector3 defaultScale = _RankMark.transform.localScale;
		
		// The rank mark pops from 1.5 times its scale back over 1.5 s.
		iTween.ScaleFrom( _RankMark, iTween.Hash("scale", defaultScale * 1.5f, "time", 1.5f, "easetype",  iTween.EaseType.easeInOutElastic));
		
	}
	
	#endregion result2

}
