/*
 * Loads a character's costume icon sprite from an asset bundle into icon. The icon is tinted black
 * while tCharactersUnlocked is 0 and white otherwise. When a locked character has no icon URL, the
 * path is fetched from DataCtrl and stored back on the costume entity before loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class setCharacterIcon : MonoBehaviour {

	public SpriteRenderer icon;
	bool loadAssetFlg;

	public void setIcon(CharacterEntity character){

		if(character.tCharactersUnlocked == 0){
			icon.color = new Color(0,0,0);
			if(character.costumeEntity.iconResourceUrl == null || character.costumeEntity.iconResourceUrl.Length == 0){
				Debug.Log(character.costumeEntity.mCostumesId.ToString());
				DataCtrl mData = new DataCtrl();
				character.costumeEntity.iconResourceUrl = mData.getCostumeResourcePath(character.costumeEntity.mCostumesId,"icon");
			}

			StartCoroutine(loadSpriteAsset(character.costumeEntity.iconResourceUrl,"Costumes",icon));
		}else{
			icon.color = new Color(1,1,1);
			Debug.Log(character.costumeEntity.iconResourceUrl);
			StartCoroutine(loadSpriteAsset(character.costumeEntity.iconResourceUrl,"Costumes",icon));
		}

		DataCtrl DatObj = new DataCtrl();

	}
	
	private IEnumerator loadSpriteAsset(string fileName, string folderPath,SpriteRenderer target) {
		Debug.Log(folderPath + "/" + fileName+":CharacterIcon");
		DLManager mDLManager = Singleton<DLManager>.GetInstance();
		string path = mDLManager.getFilePath(folderPath, fileName);
		
		// ファイルロード
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;

		// Waits while the shared loader is busy with another request.
		while(assetCtrl.LoadAssetFlg){
			yield return null;
		}
		
		// The flag is cleared before the request so that a completion from an earlier load cannot
		// end the wait. The coroutine then waits, with no timeout, until completeAssetBundle sets
		// the flag.
		loadAssetFlg = false;
		assetCtrl.LoadAssetBundle(path, gameObject);

		while( loadAssetFlg == false ) yield return null;

		target.sprite = (Sprite)(object)assetCtrl.mAssetBundle.mainAsset;
		assetCtrl.assetUnLoad(false);
		target.gameObject.SetActive(true);
		
	}
	
	public void completeAssetBundle(){
		
		// フラグをセット
		loadAssetFlg = true;
	}
	
}
