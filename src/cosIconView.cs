/*
 * Fills one costume icon. setCos picks the rarity, color and background sprites by value minus
 * one, hides Lv at level one, and starts loading the costume image into cos. A tap calls
 * actionCosView, which sends the stored costume to CallObj through viewObj unless ScrollObjCtrl
 * reports a scroll. A press sends actiondragStart to the parent.
 */
using UnityEngine;
using System.Collections;

public class CosIconView : MonoBehaviour {
	public SpriteRenderer cos;
	public SpriteRenderer type;
	public BmpFontNum Lv;
	
	public Sprite[] cosColor;
	public Sprite[] raritySprite;
	
	public SpriteRenderer backCarsol;
	public Sprite[] backSprite;
	
	public SpriteRenderer rarityIcon;
	
	GunEntity gunDate;
	CostumeEntity costumeDate;
	
	bool assetLoadFlg;
	
	public GameObject CallObj;
	
	public void setCos(CostumeEntity aCos)
    {
		costumeDate = aCos;
		
		rarityIcon.sprite = raritySprite[aCos.mCostumesRarity-1];
		
		this.type.sprite = cosColor[ aCos.mCostumesColor-1 ];
		this.backCarsol.sprite = backSprite[ aCos.mCostumesColor-1 ];
		Lv.gameObject.SetActive(true);
		if(aCos.tCostumesLevel > 1)
		{
			Lv.ChangeNum(aCos.tCostumesLevel-1);
		}
		else
		{
			Lv.gameObject.SetActive(false);
		}
		StartCoroutine(loadCosAsset(aCos.sdResourceUrl,"Costumes", cos));
    }

	public CostumeEntity getCostume()
	{
		return costumeDate;
	}
	
	void actionCosDown()
	{
		transform.parent.SendMessage("actiondragStart");
	}
	
	void actionCosView()
	{
		if(ScrollObjCtrl.scroolFlg == false && CallObj != null)
		{
			CallObj.SendMessage("viewObj", costumeDate, SendMessageOptions.DontRequireReceiver);
		}
	}
	public void setCallObj(GameObject obj)
	{
		CallObj = obj;
	}
	
	//	アセットの読込
	public void completeAssetBundle() {
		assetLoadFlg = true;
	}
	//	アセットの読込
	//	PD0243 2014.07.01　ダウンロードファイルの公開によるパスの変更
	//	呼ばれる箇所が多いので、汎用的にロードできるように引数を追加
	private IEnumerator loadCosAsset(string fileName, string folderPath, SpriteRenderer target) {
		Debug.Log( folderPath + "/" + fileName );
		DLManager mDLManager = DLManager.GetInstance();
		//	ダウンロード保存パスの取得
		string path = mDLManager.getFilePath(folderPath, fileName );
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		//	ロード完了まで待機
		while( assetCtrl.LoadAssetFlg ){
			yield return null;
		}
		assetLoadFlg = false;
		//	アセットバンドルロード
		assetCtrl.LoadAssetBundle( path, gameObject );
		
		//	生成完了まで待機
		while(!assetLoadFlg){
			yield return null;
		}
		
		//	完了したらスプライトに貼り付け
		target.sprite = (Sprite) assetCtrl.mAssetBundle.mainAsset;
		//	キャッシュデータは破棄
		assetCtrl.assetUnLoad(false);
		
		//　設定完了したらコスチュームIconを表示
		target.gameObject.SetActive( true );
	}
}
