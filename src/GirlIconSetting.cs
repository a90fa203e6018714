/*
 * Fills a character icon from a CharacterEntity: portrait, colour background and badge, level
 * digits, and gun-type badge. The portrait comes either from Resources or from an asset bundle
 * through the shared AssetBundleLoadCtrl. In the bundle case, loadAsset waits until the loader is
 * idle, requests the bundle, and then waits for completeAssetBundle to be called before reading
 * the shared bundle.
 */
using UnityEngine;
using System.Collections;

public class GirlIconSetting : MonoBehaviour {

	public Sprite COLOR_BG_RED; 
	public Sprite COLOR_BG_BLUE;
	public Sprite COLOR_BG_GREEN;
	public Sprite COLOR_BG_YELLOW;
	public Sprite COLOR_BG_PURPLE;

	public Sprite COLOR_ICON_RED;
	public Sprite COLOR_ICON_BLUE;
	public Sprite COLOR_ICON_GREEN;
	public Sprite COLOR_ICON_YELLOW;
	public Sprite COLOR_ICON_PURPLE;
	
	public Sprite GUN_TYPE_ICON_MG;
	public Sprite GUN_TYPE_ICON_RF;
	public Sprite GUN_TYPE_ICON_SG;
	public Sprite GUN_TYPE_ICON_BZ;
	public Sprite GUN_TYPE_ICON_FT;
	public Sprite GUN_TYPE_ICON_TG;

	public SpriteRenderer mCharacter;
	public SpriteRenderer mColorBg;
	public SpriteRenderer mColorIcon;
	
	public SpriteRenderer mGunTypeIcon;

	public BmpFontNum mBmpFontNum;

	public bool errorFlg;

	/// <summary>
	/// Cleared before each bundle request and set by completeAssetBundle; loadAsset polls it every
	/// frame.
	/// </summary>
	bool loadAssetFlg;

	public void setParams(CharacterEntity pCharacterEntity) {

		setCharacterSprite(pCharacterEntity.costumeEntity);
		setColorBgAndIcon(pCharacterEntity.costumeEntity.mCostumesColor);
		setLevel(pCharacterEntity.tCharactersLevel);
		setGunType(pCharacterEntity.mCharactersMGunTypesId);
	}

	public void colorBlack() {
		mCharacter.color = Color.black;
	}


	public void setCharacterSprite(CostumeEntity pCostumeEntity) {
		DataCtrl mDataCtrl = new DataCtrl();
		GameCtrl mGameCtrl = GameCtrl.GetInstance ();
		// The GameCtrl setting decides between loading from a bundle and loading from Resources.
		if(!mGameCtrl.isPrefabFromResources){
			string path = mDataCtrl.getCostumeResourcePath(pCostumeEntity.mCostumesId,"icon");

			Debug.Log ("path :"+path);
			StartCoroutine (loadAsset (path));
		}else{
			string path = "Icons/"+mDataCtrl.getIconSprite(pCostumeEntity.mCostumesId)+"_icon";
			Debug.Log("path:"+path);
			this.mCharacter.sprite = Resources.Load<Sprite>(path);
		}
	}

	IEnumerator loadAsset (string fileName) {
		DLManager mDLManager = Singleton<DLManager>.GetInstance();
		string path = mDLManager.getFilePath("Costumes", fileName);
		// Waits while the shared loader is busy with another request, because the result is read
		// from its single mAssetBundle field.
		while (AssetBundleLoadCtrl.Instance.LoadAssetFlg) {
			yield return null;
		}
		loadAssetFlg = false;
		// If completeAssetBundle is never called, the loop below waits forever and the portrait is
		// never set.
		AssetBundleLoadCtrl.Instance.LoadAssetBundle (path, gameObject);
		while(!loadAssetFlg){
			yield return null;
		}
		// The main asset must be a Sprite; Unload(false) then frees the bundle but keeps the
		// sprite that was assigned.
		mCharacter.sprite = (Sprite)AssetBundleLoadCtrl.Instance.mAssetBundle.mainAsset;
		AssetBundleLoadCtrl.Instance.assetUnLoad(false);
	}

	public void completeAssetBundle(){
		loadAssetFlg = true;
	}

	/// <summary>
	/// Values 1 to 5 select a colour pair; any other value falls back to the red pair.
	/// </summary>
	public void setColorBgAndIcon(int pColor) {
		switch (pColor) {
			case 1: //red
				mColorBg.sprite = COLOR_BG_RED;
				mColorIcon.sprite = COLOR_ICON_RED;
				break;
			case 2: //blue
				mColorBg.sprite = COLOR_BG_BLUE;
				mColorIcon.sprite = COLOR_ICON_BLUE;
				break;
			case 3: //green
				mColorBg.sprite = COLOR_BG_GREEN;
				mColorIcon.sprite = COLOR_ICON_GREEN;
				break;
			case 4: //yellow
				mColorBg.sprite = COLOR_BG_YELLOW;
				mColorIcon.sprite = COLOR_ICON_YELLOW;
				break;
			case 5: //purple
				mColorBg.sprite = COLOR_BG_PURPLE;
				mColorIcon.sprite = COLOR_ICON_PURPLE;
				break;
			default:
				mColorBg.sprite = COLOR_BG_RED;
				mColorIcon.sprite = COLOR_ICON_RED;
				break;
		}		
	}

	/// <summary>
	/// Values 1 to 6 select a badge; any other value falls back to the MG badge.
	/// </summary>
	public void setGunType(int pGunType) {
		switch (pGunType) {
			case 1: //MG
				mGunTypeIcon.sprite = GUN_TYPE_ICON_MG;
				break;
			case 2: //RF
				mGunTypeIcon.sprite = GUN_TYPE_ICON_RF;
				break;
			case 3: //SG
				mGunTypeIcon.sprite = GUN_TYPE_ICON_SG;
				break;
			case 4: //BZ
				mGunTypeIcon.sprite = GUN_TYPE_ICON_BZ;
				break;
			case 5: //FT
				mGunTypeIcon.sprite = GUN_TYPE_ICON_FT;
				break;
			case 6: //TG
				mGunTypeIcon.sprite = GUN_TYPE_ICON_TG;
				break;	
			default:
				mGunTypeIcon.sprite = GUN_TYPE_ICON_MG;
				break;
		}		
	}
	public void setLevel(int pId){
		mBmpFontNum.ChangeNum(pId);
	}

}
