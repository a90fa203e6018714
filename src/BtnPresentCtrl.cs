/*
 * Manages one entry in a present-receipt list. setPresent fills in the name, message and check
 * mark from a PresentEntity, then starts a coroutine that picks the icon by item type. Weapon
 * icons first go through a download step, which reports back by method name to
 * completeAssetBundleDownload. If files failed, that step opens a retry alert that re-enters the
 * same download with the stored resource type. The sprite then comes either from Resources or from
 * a bundle loaded through the shared AssetBundleLoadCtrl. Each frame the entry also shrinks and
 * fades once it moves past fixed vertical limits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BtnPresentCtrl : MonoBehaviour
{
	//プレゼントデータ
	public PresentEntity mPresent;
	//プレゼント名
	public TextMesh name;
	//プレゼント説明文
	public TextMesh description;
	//角にあるチェック印
	public GameObject checkIcon;
	//プレゼントのアイコン
	public SpriteRenderer itemIcon;
	//プレゼントがアイテムならここの印
	public Sprite[] ITEM_SPRITES;
	//プレゼントがコインならここの印
	public Sprite COIN;
	//プレゼントが魔法石ならここのマーク
	public Sprite STONE;
	//アイコンのデフォルトスケール
	private Vector3 mItemIconDefaultScale;

	//----------------------------
	private bool assetLoadFlg;
	/// <summary>
	/// Set false when a download starts and true by the completion callback, whether or not files
	/// failed, so the waiting loop ends either way.
	/// </summary>
	private bool isDownloadCompleted;
	//ダウンロードできなかった背景リストを保存する
	private List<TResourcesManager> mUncompletedResources;
	//リトライのアイテムスプライトはどんな属性をふるか入れる用の変数
	private string mResourceType;
	//-----------------------------

	//フェイドインアウトの時の最大値と最小値設定
	private float CHANGE_SCALE_MAX_POS_Y = 2.5f;
	/// <summary>
	/// Entries above y = 2.5 or below this value shrink and fade.
	/// </summary>
	private float CHANGE_SCALE_MIN_POS_Y = -1.9f;
	/// <summary>
	/// Distance beyond either limit over which scale and alpha fall from 1 to 0.
	/// </summary>
	private float CHANGE_SCALE_RANGE = 5;
	/// <summary>
	/// Factor applied to the default icon scale for weapon sprites.
	/// </summary>
	private float ITEM_ICON_SCALE_FIX_FROM_512 = 0.13f;
	void Start () 
	{
		// Captured once here so the weapon branch always scales from the original size instead of
		// compounding on an already reduced scale.
		mItemIconDefaultScale = itemIcon.gameObject.transform.localScale;
	}

	void Update () 
	{
		scaleFadeAnimation();
	}

	private void scaleFadeAnimation()//フェイドインアウト
	{
		//引き算の結果を保存する用の変数
		float tmp;
		//引き算の結果α値に代入する用
		float alphaResult;
		// Above the upper limit, scale and alpha both equal 1 minus distance/5. At y = 5.0, tmp =
		// 2.5, so the entry is drawn at half size and half opacity; it reaches 0 at y = 7.5.
		// Between the two limits nothing is set, so the last value stays.
		if (this.transform.position.y >= CHANGE_SCALE_MAX_POS_Y)
		{
			tmp = (this.transform.position.y - CHANGE_SCALE_MAX_POS_Y);
			alphaResult = 1 - (tmp/CHANGE_SCALE_RANGE);
		    transform.localScale = new Vector3(alphaResult,alphaResult,alphaResult);
			iTween.FadeUpdate(gameObject,alphaResult,0.2f);
		}
		else if (this.transform.position.y <= CHANGE_SCALE_MIN_POS_Y)
		{
			// Mirrors the upper case, measured below the lower limit: at y = -4.4, tmp = 2.5 and
			// alphaResult = 0.5.
			tmp = (CHANGE_SCALE_MIN_POS_Y - this.transform.position.y);
			alphaResult = 1 - (tmp/CHANGE_SCALE_RANGE);
			transform.localScale = new Vector3(alphaResult,alphaResult,alphaResult);
			iTween.FadeUpdate(gameObject,alphaResult,0.2f);
		}
	}
	//受取リストのReceiverObjectをセットアップする
	public void setRecvObj(GameObject pObj)
	{
		// Sends taps on this entry to pObj through its TouchUpCtrl.
		gameObject.GetComponent<TouchUpCtrl>()._RecvObject = pObj;
	}
	//プレゼント受取リストのプレゼント情報をセットアップ
	public void setPresent(PresentEntity pPresent)
	{
		var dataCtrl = new DataCtrl();
		mPresent = pPresent;
		// Label is the item name from DataCtrl followed by " x" and the volume, e.g. a volume of 3
		// ends the text with " x3".
		name.text = "" + dataCtrl.getPresentBoxItemName(pPresent) + " x" + pPresent.volume;
		description.text = mPresent.message;
		checkIcon.SetActive(mPresent.isChecked);
		// The icon is resolved asynchronously; the text fields above are already set when the
		// coroutine starts.
		StartCoroutine(setItemIcon(mPresent.itemType,mPresent.itemId));
	}
	//アイテムIDからアイテム画像をロードする
	//1:武器；2:アイテム；3:キャラクター；4:コーン；5:魔法石
	//00:回復薬；01:回復薬Ｍ；02:スピードアップ薬；03:スピードアップ薬Ｍ
	//04:ジャンプ補正薬；05:ジャンプ補正薬Ｍ；06:ブースト補正薬；07:ブースト補正薬Ｍ；
	//08：ダメージ補正薬；09:ダメージ補正薬Ｍ；10：無敵の薬
	private IEnumerator setItemIcon(int pItemType, int pItemId)
	{
		// Type 1 downloads and loads a sprite. Types 2, 4 and 5 take serialized sprites. Type 3
		// leaves the current sprite. Any other value falls back to STONE.
		switch (pItemType)
		{
			//武器の場合
			case 1:
				DataCtrl dataCtrl = new DataCtrl();
				GameCtrl mGameCtrl = GameCtrl.GetInstance();
				//ダウンロード用の番号リストを作成する
				List<int> numbersList = new List<int>();
				numbersList.Add(pItemId);
				//アイコンの画像をダウンロードしてからload成功
				yield return StartCoroutine(assetBundleDownload("Guns",numbersList));
				//プレファブかアセットバンドルかどうか
				if (!mGameCtrl.isPrefabFromResources)
				{
					// In bundle mode the sprite comes from a bundle under "Guns/<id>", whose file
					// name DataCtrl derives from the id.
					yield return StartCoroutine(loadAsset(dataCtrl.getGunSprite(pItemId),"Guns/" + pItemId));
				}
				//プレファブなら画像をセットアップする
				else
				{
					// In prefab mode the sprite is loaded from Resources at "Guns/" plus the icon
					// name for the id.
					string pPath = "Guns/" + dataCtrl.getIconSprite(pItemId);
				    Debug.Log("path:" + pPath);
					itemIcon.sprite = Resources.Load<Sprite>(pPath);
				}
				//拡大縮小
				itemIcon.gameObject.transform.localScale = mItemIconDefaultScale * ITEM_ICON_SCALE_FIX_FROM_512;
			    break;
			//アイテムの場合
			case 2:
				// Item ids start at 1: id 1 maps to ITEM_SPRITES[0], so the array needs at least
				// pItemId entries.
				itemIcon.sprite = ITEM_SPRITES[pItemId-1];
				break;
			//キャラクターの場合
			case 3:
				break;
			//コーンの場合
			case 4:
				itemIcon.sprite = COIN;
				break;
			//魔法石の場合
			case 5:
				itemIcon.sprite = STONE;
				break;
			default:
				itemIcon.sprite = STONE;
				break;
		}
	}
	/// <summary>
	/// Completion signal for loadAsset; it only flips assetLoadFlg, which ends that coroutine's
	/// wait.
	/// </summary>
	public void completeAssetBundle()
	{
		//ダウンロード完了の判定情報を切り替え
		assetLoadFlg = true;
	}
	//ローカルのストレージからアセットバンドルをロード
	private IEnumerator loadAsset(string fileName, string folderPath)
	{
		//パスを作成
		Debug.Log(folderPath +"/" + fileName);
		DLManager mDLManager = DLManager.GetInstance();
		string path = mDLManager.getFilePath(folderPath,fileName);

		//アセットのインスタンスを確保
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		//アセットの使用をチェック
		while (assetCtrl.LoadAssetFlg)
		{
			// Waits while the shared loader reports a load in progress, so two entries don't use
			// its mAssetBundle at the same time.
			yield return null;
		}
		//ダウンロード完了をチェック
		assetLoadFlg = false;
		//アセットをロード
		assetCtrl.LoadAssetBundle(path,gameObject);

		// assetLoadFlg was reset to false just before LoadAssetBundle, so a true left over from an
		// earlier load can't end this wait early. The wait lasts until completeAssetBundle runs.
		while (!assetLoadFlg)
		{
			yield return null;
		}

		// Reads the bundle's main asset as a Sprite before assetUnLoad(false) releases the bundle.
		itemIcon.sprite = ((Sprite)assetCtrl.mAssetBundle.mainAsset);
		//アセットをアンロード
		assetCtrl.assetUnLoad(false);
	}

	//プレゼント受取リストのPresentEntityを返す
	public PresentEntity getPresent()
	{
		return mPresent;
	}
	//プレゼント受取リストのプレゼントにチェック印を付く
	public void check()
	{
		// Toggles the mark against mPresent.isChecked: a checked present shows no mark and an
		// unchecked one shows it. isChecked itself is not changed here.
		if (mPresent.isChecked)
		{
			checkIcon.SetActive(false);
		}
		else
		{
			checkIcon.SetActive(true);
		}
	}
	//チェック印を取り消し
	public void removeCheck()
	{
		checkIcon.SetActive(false);
	}
	//全部のプレゼントにチェック印を付く
	public void checkAll()
	{
		checkIcon.SetActive(true);
	}

	//アセットバンドルをダウンロードコルチーン
	private IEnumerator assetBundleDownload(string pString, List<int> pNumbers)
	{
		//ダウンロードする間にローディングを発生させる
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		// The small loading indicator stays up from here until the completion callback lets the
		// wait below end.
		gameCtrl.startSmallLoading();
		//リトライ用にリソースの種類を保存
		mResourceType = pString;
		isDownloadCompleted = false;
		//現在のリソースをダウンロード
		ResourcesManager resourcesManager = gameCtrl.gameObject.GetComponent<ResourcesManager>();
		// Completion is reported by method name, so completeAssetBundleDownload must keep that
		// name.
		resourcesManager.checkAndDownload( pString, pNumbers, this.gameObject, "completeAssetBundleDownload" );
		//ダウンロードが完了するまで待つ
		while (!isDownloadCompleted)
		{
			yield return null;
		}
		Debug.Log ("DownloadCompleted!");
		gameCtrl.stopSmallLoading();
	}

	//アセットバンドルをダウンロード後の処理
	private void completeAssetBundleDownload(List<TResourcesManager> pList)
	{
		// Set first so the waiting coroutine finishes even when pList holds failures; the alert
		// below is the only route to a retry.
		isDownloadCompleted = true;

		Debug.Log(pList.Count + " Files failed");
		//失敗したファイルの数が０より大きいかどうかをチェック
		if (pList.Count > 0)
		{
			//ダウンロードできなかった背景リストを作成
			mUncompletedResources = new List<TResourcesManager> ();
			//上記のリストに新規リストの情報をセットアップ（上書きする）
			mUncompletedResources = pList;
			//アラートのタイトル
			string[] titleArray  = new string[]{pList.Count + "つのファイルがダウンロードできませんでした。"};
			//リトライするメソッド名
			string[] retryMethod  = new string[]{"retryDownloading"};
			//リトライする名前
			string[] retryName = new string[]{"リトライ"};
			//アラートを開く
			AlertViewCtrl.Instance.OpenView( titleArray, this.gameObject, retryName, retryMethod, 60, 50, 1.5f, (-16.0f))	;
		}
	}

	//リトライする時の処理
	private void retryDownloading()
	{
		//失敗リソースのidを持つリストを作成
		List<int> resourcesIdList = new List<int>();
		// Rebuilds an id list from the failed entries, taking the id field that matches the stored
		// type. An unrecognised type adds nothing, so the retry then requests an empty list.
		for (int tmp = 0; tmp < mUncompletedResources.Count ; tmp ++ )
		{
			switch (mResourceType)
			{
				case "Costumes":
					resourcesIdList.Add(mUncompletedResources[tmp].mCostumesId);
					break;
				case "Guns":
					resourcesIdList.Add(mUncompletedResources[tmp].mGunsId);
					break;
				case "Monsters":
					resourcesIdList.Add(mUncompletedResources[tmp].mMonstersId);
					break;
				default:
					break;
			}
		}
		//失敗リソースをダウンロードする
		StartCoroutine(assetBundleDownload(mResourceType,resourcesIdList));

	}
}
