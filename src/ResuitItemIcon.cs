/*
 * Fills one result-screen item icon from an obtained treasure box. Coin, stone and type-2 items
 * get a sprite set in the inspector. Gun icons instead come from an asset bundle that a coroutine
 * loads. The coroutine waits until the shared AssetBundleLoadCtrl is idle and starts a load for
 * this GameObject. It then spins until completeAssetBundle sets loadAssetFlg, and only that call
 * ends the second wait.
 */
using UnityEngine;
using System.Collections;

public class ResuitItemIcon : MonoBehaviour {
	
	public GameObject Icon;
	public Sprite[] ITEM_SPRITES;
	public SpriteRenderer mItemSprite;
	public Sprite ITEM_COIN;
	public Sprite ITEM_STONE;
	
	public Material sprite_Custom;
	private bool loadAssetFlg                                   = false;
	
	/// <summary>
	/// itemType values other than 1, 2, 4 and 5 match no case and leave the sprite unchanged.
	/// </summary>
	public void initValue( MTreasureBoxes treasureBox ){
		
		Debug.Log(treasureBox.itemType);
		switch (treasureBox.itemType) {
			
		case 1:
			
			Icon.transform.localScale = new Vector3(0.13f, 0.13f, 1f);
			Debug.Log( "ITEM_TYPE_GUN");
			Debug.Log( "treasureBox.itemId" + treasureBox.itemId);
			
			int gunId = treasureBox.itemId;
			
			DataCtrl mDataCtrl = new DataCtrl();
			string resourcePath = mDataCtrl.getGunResourcePath(gunId);
			
			StartCoroutine(loadAssetIcon(resourcePath));
			break;
			
		case 2:
			
			// itemId is 1-based here: itemId 3 selects ITEM_SPRITES[2], and an itemId of 0 throws
			// IndexOutOfRangeException.
			mItemSprite.sprite = ITEM_SPRITES[ treasureBox.itemId - 1 ];
			Debug.Log( "ITEM_TYPE_ITEM");
			Debug.Log( "treasureBox.itemId" + treasureBox.itemId);
			
			mItemSprite.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			break;
			
		case 4:
			Debug.Log( "ITEM_TYPE_COIN");
			
			mItemSprite.sprite = ITEM_COIN;
			mItemSprite.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			break;
			
		case 5:
			Debug.Log( "ITEM_TYPE_STONE");
			
			mItemSprite.sprite = ITEM_STONE;
			mItemSprite.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			break;
		}
	}
	
	public void setItemEntity( int mItemsId ){
		mItemSprite.sprite = ITEM_SPRITES[ mItemsId -1 ];
	}
	
	
	#region loadAsset
	private IEnumerator loadAssetIcon( string pPath ){
		
		DLManager mDLManager = Singleton<DLManager> .GetInstance();
		
		string path = mDLManager.getFilePath("Guns", pPath);
		
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		// Waits while any other loader holds the shared controller, because the result is read
		// from its single mAssetBundle.
		while( assetCtrl.LoadAssetFlg ){
			yield return null;
		}
		// Reset after the controller is free and before the request, so only a completion after
		// this request ends the next loop.
		loadAssetFlg = false;
		assetCtrl.LoadAssetBundle(path, this.gameObject);
		while( !loadAssetFlg){
			yield return null;
		}

		// The main asset is cast directly to Sprite and read before assetUnLoad(false) runs.
		mItemSprite.sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
		
		assetCtrl.assetUnLoad(false);

		mItemSprite.material = sprite_Custom;
		mItemSprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		
		Resources.UnloadUnusedAssets();
	}
	
	public void completeAssetBundle(){
		this.loadAssetFlg = true;
	}
	
	#endregion
}
