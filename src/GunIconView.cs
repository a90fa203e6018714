using UnityEngine;
using System.Collections;

/// <summary>
/// Icon for one gun: rarity, background and type sprites, a level number, and a picture loaded from
/// an asset bundle.
/// </summary>
public class GunIconView : MonoBehaviour {
	
	public SpriteRenderer gun;				// 武器アイコン
	public SpriteRenderer type;				// タイプアイコン
	public SpriteRenderer back;				// 背景
	public BmpFontNum Lv;					// Specフォント
	
	public Sprite[] backSprite;				// 背景スプライト
	public Sprite[] gunType;				// 属性アイコンスプライト
	public Sprite[] gunRarity;				// レアリティアイコンスプライト
	
	public GameObject SelectGun;			// 現在装備しているかどうか
	
	public SpriteRenderer rarityIcon;		// 武器レア度アイコン
	private GunEntity gunDate;				// 武器エンティティ
	
	public GameObject selectIcon;			// 選択しているかどうか
	public TextMesh selectIconNum;			// 選択番号
	
	bool loadAssetFlg = false;
	
	/// <summary>
	/// Sets the gun.
	/// </summary>
	/// <param name="aGun">GunEntity.</param>
	public void setGun (GunEntity aGun) {
		gunDate = aGun;
		
		Lv.SendMessage ("ChangeNum", aGun.tGunsLevel);
		// The picture stays hidden until loadGunAsset has applied the loaded sprite.
		gun.gameObject.SetActive (false);
		
		// Rarity and type are 1-based, so value 1 maps to array index 0. A value of 0 or one above
		// the array size throws.
		rarityIcon.sprite = gunRarity[aGun.mGunRarity-1];
		back.sprite = backSprite[aGun.mGunRarity-1];
		type.sprite = gunType[aGun.mGunsTypes-1];
		
		StartCoroutine (loadGunAsset (aGun.mGunsGraphicResourceUrl, "Guns", gun));
		
		selectIcon.SetActive (false);
		
		weaponObj (false);
	}
	
	
	IEnumerator loadGunAsset ( string fileName, string folderPath, SpriteRenderer target) {
		
		Debug.Log (folderPath+"/"+fileName);
		
		DLManager mDLManager = Singleton<DLManager>.GetInstance();
		
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		
		
		string path = mDLManager.getFilePath (folderPath, fileName);
		
		loadAssetFlg = false;
		
		// The asset loader is shared and handles one bundle at a time, so this waits until it is
		// idle.
		while(assetCtrl.LoadAssetFlg){
			yield return 0;
		}
		
		// The wait below ends only when completeAssetBundle sets loadAssetFlg on this icon.
		assetCtrl.LoadAssetBundle (path, gameObject);
		
		while(!loadAssetFlg){
			yield return 0;
		}
		
		if(assetCtrl.mAssetBundle != null){
			target.sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
		}
		
		
		assetCtrl.assetUnLoad (false);
		
		gun.gameObject.SetActive (true);
	}
	
	
	/// <summary>
	/// completeAssetBundle
	/// アセットバンドル：ロード準備が完了したら実施
	/// </summary>
	public void completeAssetBundle () {
		loadAssetFlg = true;
	}
	
	
	/// <summary>
	/// weaponObj
	/// 装備中アイコンの表示切替
	/// </summary>
	/// <param name="weaponFlg">If set to <c>true</c> weapon flg.</param>
	public void weaponObj (bool weaponFlg) {
		SelectGun.SetActive(weaponFlg);
	}
	
	/// <summary>
	/// selectObj
	/// 武器が選択された時にアイコン表示
	/// </summary>
	public void selectObj () {
		selectIcon.SetActive (true);
	}
	
	/// <summary>
	/// cancelObj
	/// 武器選択が解除された時にアイコン非表示
	/// </summary>
	public void cancelObj () {
		selectIcon.SetActive (false);
	}
	
	/// <summary>
	/// selectObjNum
	/// 選択番号の表示
	/// </summary>
	/// <param name="num">Number.</param>
	public void selectObjNum ( int num ) {
		selectIconNum.text = num.ToString ();
	}
	
	/// <summary>
	/// actionBtnSelect
	/// 選択された
	/// </summary>
	public void actionBtnSelect () {
		// The icon must sit two levels below the object that handles actionBtnSelect.
		transform.parent.parent.SendMessage ("actionBtnSelect", gunDate);
	}
}
