/*
 * Sets up one character's icon on the result screen. initValue stores the character and shows the
 * level-up badges. It also picks color-based sprites, animates both level numbers and both
 * experience gauges, and starts loading the costume icon. That loader shares AssetBundleLoadCtrl
 * with other icons, waits until the controller is idle, and resumes only after completeAssetBundle
 * sets assetLoadFlg. setIconSprite only logs its arguments.
 */
using UnityEngine;
using System.Collections;

public class ResultIcon : MonoBehaviour {
	
	public GameObject _ExpLevel;
	public GameObject _LoveLevel;
	public GameObject _Character;
	public Sprite[] _iconSprite;
	public GameObject _ColorMark;
	public Sprite[] _ColorMarkSprite;
	
	public Material sprite_Custom;

	public GameObject ExpGauge;
	public GameObject LoveExpGauge;
	
	private CharacterEntity mCharacter;
	public FriendEntity mFriendEntity;

	public GameObject _LevelUp;
	public GameObject _LoveLevelUp;

	private BattleGameManager mBattleGameManager;
	
	private bool assetLoadFlg = false;
	
	
	public CharacterEntity getCharacter()
	{
		return mCharacter;
	}
	
	public FriendEntity getFriend()
	{
		return this.mFriendEntity;
	}
	
	public void setFriendEntity( FriendEntity pFriendEntity )
	{
		this.mFriendEntity = pFriendEntity;
	}
	
	
	public void setIconSprite( int pCharaId, int pCostumeId ){
		Debug.Log("Get characterID : " + pCharaId + " and costumeID : " + pCostumeId );
	}

	public void initValue( BattleGameManager aBattleGameManager, CharacterEntity pCharacter ){
		mBattleGameManager = aBattleGameManager;
		mCharacter = pCharacter;

		// Both badges start hidden and are turned on only for the flags that are true.
		_LevelUp.SetActive(false);
		_LoveLevelUp.SetActive(false);
		
		if(mCharacter.isLevelUp==true){
			_LevelUp.SetActive(true);
		}

		if (mCharacter.isLoveLevelUp==true){
			_LoveLevelUp.SetActive(true);
		}
		
		// mCostumesColor is 1-based and indexes both arrays, so color 1 uses element 0 of each.
		// Both arrays need an entry for the largest color value.
		GetComponent<SpriteRenderer>().sprite = _iconSprite[(mCharacter.costumeEntity.mCostumesColor - 1)];
		_ColorMark.GetComponent<SpriteRenderer>().sprite = _ColorMarkSprite[(mCharacter.costumeEntity.mCostumesColor - 1)];
		
		_ExpLevel.GetComponent<TextMeshControl>().ChangeNumTextAnimation(mCharacter.tCharactersLevel, 1.0f);
		_LoveLevel.GetComponent<TextMeshControl>().ChangeNumTextAnimation(mCharacter.tCharactersLoveLevel, 1.0f);

        float gaugeScale = 1.0f;
        // A zero in either maximum experience value skips both divisions and fills both gauges
        // to 1.0.
        if (mCharacter.mCharacterLevelsMaxExp != 0 && mCharacter.mLoveLevelsMaxExp != 0) {

            // At level 99 or above, or love level 30 or above, that gauge is not animated and
            // keeps its current scale. For example, 300 of 1200 experience gives a target of 0.25.
            if (mCharacter.tCharactersLevel < 99)
            {
                gaugeScale = (float)mCharacter.tCharactersExp / (float)mCharacter.mCharacterLevelsMaxExp;
                resultGaugeFadeIn(ExpGauge, gaugeScale);
            }
            
            if (mCharacter.tCharactersLoveLevel < 30) {
                gaugeScale = (float)mCharacter.tCharactersLoveExp / (float)mCharacter.mLoveLevelsMaxExp;
                resultGaugeFadeIn(LoveExpGauge, gaugeScale);
            }

        } else {
            resultGaugeFadeIn(ExpGauge, gaugeScale);
            resultGaugeFadeIn(LoveExpGauge, gaugeScale);
        }
		
		int costumeId 	= mCharacter.costumeEntity.mCostumesId;
		DataCtrl mDataCtrl = new DataCtrl();
		string resourcePath = mDataCtrl.getCostumeResourcePath(costumeId, "icon");
		StartCoroutine(loadAssetIcon(resourcePath));
	}

    //ResultGaugeのfade in
    public void resultGaugeFadeIn(GameObject gauge, float fadeto)
    {
        
        float delaytime = 0.5f; //gaugeのfadeinまでにひと呼吸
        float fadeInTime = 1.0f;

        // Only x is reset to 0, so the gauge grows from empty while y and z stay as they were.
        // iTween then scales x to fadeto over 1 s after a 0.5 s delay, so a fadeto of 0.25 ends a
        // quarter full.
        gauge.transform.localScale = new Vector3(0f, gauge.transform.localScale.y, gauge.transform.localScale.z);
        iTween.ScaleTo(gauge, iTween.Hash("x", fadeto, "time", fadeInTime, "delay", delaytime));
    }
	
	#region loadAsset
	private IEnumerator loadAssetIcon( string pPath ){
		
		DLManager mDLManager = Singleton<DLManager> .GetInstance();
		SpriteRenderer _CharacterSpriteRenderer = this._Character.GetComponent<SpriteRenderer>();
		string path = mDLManager.getFilePath("Costumes", pPath);
		
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		// Another icon's load must finish first, because every icon reads the same mAssetBundle.
		while( assetCtrl.LoadAssetFlg == true){
			yield return null;
		}
		// Cleared before the request so that only this load's completeAssetBundle call ends the
		// next wait.
		this.assetLoadFlg = false;
		assetCtrl.LoadAssetBundle(path, this.gameObject);
		while( assetLoadFlg == false ){
			yield return null;
		}
		
		_CharacterSpriteRenderer.sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
		
		assetCtrl.assetUnLoad(false);

		_CharacterSpriteRenderer.material = sprite_Custom;
		// Uses the same custom material and half-intensity gray tint as the gun icons in
		// ResuitItemIcon.
		_CharacterSpriteRenderer.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		
		Resources.UnloadUnusedAssets();
	}
	
	public void completeAssetBundle(){
		this.assetLoadFlg = true;
	}
	
	#endregion
}
