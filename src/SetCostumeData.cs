/*
 * Shows one costume: effect text chosen by its level type, leader skill text, type and rarity
 * sprites and a level badge. It then loads the costume sprite from an asset bundle and fades it
 * in. setCosData hides the sprite first, loadAsset assigns the new one after completeAssetBundle
 * reports the load, and Update raises its alpha until it is opaque.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SetCostumeData : MonoBehaviour {
	public BmpFontNum LvNum;
	public TextMesh CostumeEffectText;
	public TextMesh CostumeLeaderText;
	public Sprite[] TYPE_SPRITE;
	public Sprite[] RARITY_SPRITE;
	public SpriteRenderer typeSprite;
	public SpriteRenderer raritySprite;
	public SpriteRenderer character;
	private bool fadeFlg = false;
	private bool loadAssetFlg = false;


	void Update () {
		if (fadeFlg) {
			// Alpha rises by twice the frame time, so a full fade takes about half a second. RGB
			// is reset to white on each step.
			character.color = new Color (1, 1, 1, character.color.a + Time.deltaTime*2f);
			if (character.color.a >= 1) {
				fadeFlg = false;
			}
		}
	}
	
	public void setCosData (CostumeEntity aCos) {

		character.color = new Color (1, 1, 1, 0);
		character.sprite = null;

		// Types 1 to 4 show the attack, bullet, dartle speed or reload speed bonus, labelled from
		// typeEfectName at index type - 1. Any other type shows an error text.
		if (aCos.mCostumeLevelsType == 1) {
				CostumeEffectText.text = CostumeEntity.typeEfectName [aCos.mCostumeLevelsType-1] + "+" + aCos.mCostumeLevelsAttack;
		} else if (aCos.mCostumeLevelsType == 2) {
			CostumeEffectText.text = CostumeEntity.typeEfectName [aCos.mCostumeLevelsType-1] + "+" + aCos.mCostumeLevelsBullet;
		} else if (aCos.mCostumeLevelsType == 3) {
		CostumeEffectText.text = CostumeEntity.typeEfectName [aCos.mCostumeLevelsType-1] + "+" + aCos.mCostumeLevelsDartleSpeed;
		} else if (aCos.mCostumeLevelsType == 4) {
		CostumeEffectText.text = CostumeEntity.typeEfectName [aCos.mCostumeLevelsType-1] + "+" + aCos.mCostumeLevelsReloadSpeed;
		} else {
			CostumeEffectText.text = "error no-data";
		}
		CostumeLeaderText.text = aCos.mSkillEffectsDescription;
		// Costume color and rarity are 1-based indexes into the sprite arrays.
		typeSprite.sprite = TYPE_SPRITE[aCos.mCostumesColor-1];
		raritySprite.sprite = RARITY_SPRITE[aCos.mCostumesRarity-1];

		// The badge appears only above level 1 and shows the level minus one, so level 3 shows 2.
		if (aCos.tCostumesLevel > 1) {
			LvNum.gameObject.SetActive(true);
			LvNum.ChangeNum ((aCos.tCostumesLevel) - 1);
		} else {
			LvNum.gameObject.SetActive (false);
		}

		DataCtrl mDataCtrl = new DataCtrl ();
		string path = mDataCtrl.getCostumeResourcePath (aCos.mCostumesId, null);
		StartCoroutine(loadAsset(path));

		// チュートリアル制御
		if( this.checkIsChanged( aCos ) ){
			GameCtrl mGameCtrl = GameCtrl.GetInstance();
			Sc03HomeViewCtrl mSc03HomeViewCtrl = GameObject.Find("Sc03Home").GetComponent<Sc03HomeViewCtrl>();

			if( mGameCtrl._IsTutorial ){
				if( mSc03HomeViewCtrl.mTutorialManager.mScene == "teamCostumeChangeOkBack"){
					mSc03HomeViewCtrl.goOnTutorial();
				}

			}

		}

		
	}

	private bool checkIsChanged( CostumeEntity pCos ){
		if( pCos != null ){
			
			return true;
		}

		
		return true;

	}

	public void completeAssetBundle(){
		loadAssetFlg = true;
	}

	/// <summary>
	/// Waits for the shared loader to be idle, then clears loadAssetFlg so an earlier completion
	/// cannot end the wait. It starts the load with this object as receiver, then takes the
	/// bundle's main asset as the sprite, unloads the bundle and starts the fade.
	/// </summary>
	private IEnumerator loadAsset( string fileName ){

		Debug.Log (fileName);
		
		DLManager mDLManager = Singleton<DLManager>.GetInstance ();
		
		//アセットバンドルの呼び出し
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		
		//ファイルパスの取得
		string path = mDLManager.getFilePath("Costumes" , fileName );
		
		while ( assetCtrl.LoadAssetFlg == true ){
			yield return null;
		}
		
		//ロード完了リセット
		loadAssetFlg = false;
		
		//存在しているファイルにアクセス
		assetCtrl.LoadAssetBundle(path , this.gameObject );
		
		//判定
		while ( loadAssetFlg == false ){
			yield return null;
		}
		
		
		//ファイルの設定
		character.sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
		
		//アセットバンドルの開放
		assetCtrl.assetUnLoad (false);
		fadeFlg = true;

	}


}
