/*
 * Shows one character card in the team edit list: costume image, type frame and icon, name,
 * attack, bullet, reload and dartle values, level and experience bar. initValue fills the card
 * from a CharacterEntity and keeps its own CharacterEntity filled by Clone, which the next call
 * compares against to skip reloading an unchanged costume image. The image comes from an asset
 * bundle loaded by the loadAsset coroutine, which waits on the shared AssetBundleLoadCtrl and on
 * completeAssetBundle. Taps go up to the grandparent object by SendMessage, with the stored
 * character as argument.
 */
using UnityEngine;
using System.Collections;

public class TeamEditCharaFrameCtrl : MonoBehaviour {
	public Sprite[] TYPE_SPRITE;
	public Sprite[] TYPE_FRAME;
	public SpriteRenderer       typeSprite;
	public SpriteRenderer       typeFrame;
	public TextMesh Attack;
	public TextMesh Reload;
	public TextMesh Dartle;
	public TextMesh Bullet;
	public BmpFontNum nowLv;
	public BmpFontNum maxLv;
	public Sprite[] NAME_SPRITE;
	public SpriteRenderer       nameSPrite;
	public GameObject selectObj;
	public SpriteRenderer characterSprite;
	public SpriteRenderer _sprite;
	public SpriteRenderer selectSprite;
	public GameObject selectColider;
	public bool isMemberChara;
	
	CharacterEntity mCharacter;

	public Shader rect;

	public GameObject nowExp;
	
	// Update is called once per frame
	void Update () {
		// Cards scrolled left of world x = -2 stop taking touches; the collider turns back on once
		// the card returns.
		if(transform.position.x < -2){
			gameObject.collider.enabled = false;
		}else{
			gameObject.collider.enabled = true;
		}
	}
	public CharacterEntity getCharacter(){ return mCharacter; }

	public Material[] ChacaSpriteCut;

	private bool loadAssetFlg ;
	
	public void completeAssetBundle()
	{
		loadAssetFlg = true;
	}
	
	/// <summary>
	/// Waits while the shared loader is busy, then clears loadAssetFlg before starting the load, so
	/// only a later completeAssetBundle call ends the second wait. The bundle's main asset is then
	/// set on target as a sprite, and assetUnLoad(false) is called on the loader.
	/// </summary>
	IEnumerator loadAsset(string fileName, string folderPath, SpriteRenderer target)
	{
		string path;
		DLManager mDLManager = Singleton<DLManager>.GetInstance();
		path = mDLManager.getFilePath(folderPath, fileName);
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		while (assetCtrl.LoadAssetFlg ){
			yield return null;
		}
		
		loadAssetFlg = false;
		
		assetCtrl.LoadAssetBundle(path, gameObject);
		while (!loadAssetFlg){
			yield return null;
		}
		
		target.sprite = assetCtrl.mAssetBundle.mainAsset as Sprite;
		
		assetCtrl.assetUnLoad(false);
		
	}

	
	void actionRemoveMemberObj(){
		transform.parent.parent
			.SendMessage("RemoveMemberObj", mCharacter);
	}

	void actionTouchDown(){
		transform.parent.parent
			.SendMessage("ScrollStart", mCharacter);
	}

	void actionBtnInfo(){
		GameCtrl _GameCtrl = GameCtrl.GetInstance ();
		
		
		Sc03HomeViewCtrl sc03homeview = GameObject.Find ("Sc03Home").GetComponent<Sc03HomeViewCtrl>();
		
		// In the tutorial, the info button does nothing in the three named scenes. In any other
		// tutorial scene the tutorial overlay is closed before the character is shown.
		if(_GameCtrl._IsTutorial){
			if(sc03homeview.mTutorialManager.mScene == "teamAddMemberComplete"||sc03homeview.mTutorialManager.mScene == "teamChangePositionComplete"||sc03homeview.mTutorialManager.mScene == "teamLeaderSelectGirl"){
				return;
			}
			AlertViewCtrl.Instance.closeTutorial();
			
		}
		
		
		transform.parent.parent
			.SendMessage("viewCharacter", mCharacter);
	}

	void resetCharacterFrame(){
		isMemberChara = false;
		setMemberIcon(false);
	}

	/// <summary>
	/// Costume color and character id are used as 1-based indices into TYPE_FRAME, TYPE_SPRITE and
	/// NAME_SPRITE.
	/// </summary>
	public void initValue(CharacterEntity pCharacter){
		setMemberIcon(false);

		DataCtrl pData = new DataCtrl();

		float[] pSprite = pData.getCostumesSize(pCharacter.costumeEntity.mCostumesId);

		// Costume ids beyond the last material index use the last material, all others the first.
		// With two materials, id 1 picks element 0 and id 2 picks element 1.
		if(pCharacter.costumeEntity.mCostumesId > ChacaSpriteCut.Length-1){
			characterSprite.material = ChacaSpriteCut[ChacaSpriteCut.Length-1];
		}else{
			characterSprite.material = ChacaSpriteCut[0];
		}
		// The four values from getCostumesSize go in order to the width, length, minimum width and
		// minimum length properties of the chosen material.
		characterSprite.material.SetFloat("_Width",pSprite[0]);
		characterSprite.material.SetFloat("_Length",pSprite[1]);
		characterSprite.material.SetFloat("_MinWidth",pSprite[2]);
		characterSprite.material.SetFloat("_MinLngth",pSprite[3]);
		
		// The costume image is reloaded only when there is no sprite yet, no previous character,
		// or the costume or its colour changed. Otherwise the old image is kept.
		if(characterSprite.sprite == null || mCharacter == null || pCharacter.costumeEntity.mCostumesId != mCharacter.costumeEntity.mCostumesId || pCharacter.costumeEntity.mCostumesColor != mCharacter.costumeEntity.mCostumesColor){
			if(characterSprite.sprite == null){
				Debug.Log("nonSetSprite");
			}else if(mCharacter == null){
				Debug.Log("nonSetData");
			}else{
				Debug.Log(pCharacter.costumeEntity.mCostumesColor + "changecostume" + mCharacter.costumeEntity.mCostumesColor);
			}
			
			// The old image is cleared so no earlier costume shows while the coroutine loads the
			// new one.
			characterSprite.sprite = null;

			Debug.Log ("loadAsset");

			StartCoroutine(loadAsset(pCharacter.costumeEntity.cutinResourceUrl, "Costumes", characterSprite));
		}
		
		// mCharacter is created once and then filled by Clone on each call; it is what the reload
		// check above compares against next time.
		if(mCharacter == null){
			mCharacter = new CharacterEntity();
		}
		mCharacter.Clone(pCharacter);
		DataCtrl dataCtrl = new DataCtrl();
		// Attack sums the character, gun and costume values, and bullet sums the gun and costume
		// values. The reload and dartle sums are turned into rank text by getGunRank with kinds 1
		// and 0.
		Attack.text = (pCharacter.tCharactersAttack 
						+ pCharacter.gunEntity.mGunLevelsAttack 
						+ pCharacter.costumeEntity.mCostumeLevelsAttack).ToString();

		Bullet.text = (pCharacter.gunEntity.mGunLevelsBullet
						+ pCharacter.costumeEntity.mCostumeLevelsBullet).ToString();

		Reload.text = dataCtrl.getGunRank(1, pCharacter.gunEntity.mGunLevelsReloadSpeed
						+ pCharacter.costumeEntity.mCostumeLevelsReloadSpeed);

		Dartle.text = dataCtrl.getGunRank(0, pCharacter.gunEntity.mGunLevelsDartleSpeed
						+ pCharacter.costumeEntity.mCostumeLevelsDartleSpeed);

		nowLv.ChangeNum(pCharacter.tCharactersLevel);
		// The max level shown is fixed at 99.
		maxLv.ChangeNum(99);
		typeFrame.sprite = TYPE_FRAME[pCharacter.costumeEntity.mCostumesColor-1];
		typeSprite.sprite = TYPE_SPRITE[pCharacter.costumeEntity.mCostumesColor-1];
		nameSPrite.sprite = NAME_SPRITE[pCharacter.mCharactersId-1];
		
		float p;
		// Bar fill is exp over max exp, and 0 when either is zero. For example, 30 of 120 gives an
		// x scale of 0.25.
		if(pCharacter.tCharactersExp == 0 || pCharacter.mCharacterLevelsMaxExp == 0){
			p = 0f;
		}else{
			p = pCharacter.tCharactersExp/(float)pCharacter.mCharacterLevelsMaxExp;
		}

		nowExp.transform.localScale = new Vector3(p,1f,1f);
	
	}



	//選択されいているかのフラグON/OFF
	public void setMemberIcon(bool pFlag){
		// The badge sprite and the collider under it switch together, so that collider only takes
		// touches while the badge is shown.
		isMemberChara = pFlag;
		selectSprite.renderer.enabled = isMemberChara;
		selectColider.collider.enabled = (isMemberChara);
	}
}
