/*
 * Fills a gun detail panel from a GunEntity and then loads the gun's picture. setGuneView clears
 * star copies left by the previous call, writes level, experience, attack, bullet and rank texts,
 * scales the experience bar, and lays out one star per possible limit break. It then starts
 * loadAsset, which waits on the shared AssetBundleLoadCtrl and on completeAssetBundle before
 * swapping in the gun sprite. actionChangeData separately cycles which viewWindow object is shown.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class SetGunData : MonoBehaviour {
	public TextMesh LvText;
	public TextMesh AttackText;
	public TextMesh DartleText;
	public TextMesh BulletText;
	public TextMesh ReloadText;
	public TextMesh GunNameText;
    public SpriteRenderer limited;
    public Sprite[] LIMIT_SPRITE;
    public SpriteRenderer Gun;
    public TextMesh ExpText;
    public GameObject NowExp;
    public GameObject[] viewWindow;

    private int windowMode;
    /// <summary>
    /// Holds the star copies made by setGuneView from index 1 up; index 0 stays empty because the
    /// first star is the limited object itself, which is reused and never destroyed.
    /// </summary>
    private GameObject[] deleteObj = new GameObject[5];

    private bool assetLoadFlg = false;

	public void setGuneView(GunEntity aGun) {
        for (int i = 0; i < deleteObj.Length; ++i)
        {
            if (deleteObj[i] != null) {
                Destroy(deleteObj[i]);
            }
        }

        if (ExpText != null) {
            ExpText.text = aGun.tGunsExp.ToString() + "/" + aGun.mGunLevelsMaxExp;
        }

        if (NowExp != null) {
            // A zero maximum would divide by zero, so the bar collapses to zero width; otherwise
            // 30 of 120 gives an x scale of 0.25.
            if (aGun.tGunsExp == 0|| aGun.mGunLevelsMaxExp == 0)
            {
                NowExp.transform.localScale = new Vector3(0, 1f, 1f);
            }
            else
            {
                float angle = (float)aGun.tGunsExp / (float)aGun.mGunLevelsMaxExp;
                NowExp.transform.localScale = new Vector3(angle, 1f, 1f);
            }

        }
        

		LvText.text = aGun.tGunsLevel.ToString() + "/" + aGun.maxLevel;
		DataCtrl dc = new DataCtrl();
        AttackText.text = aGun.mGunLevelsAttack.ToString();
        BulletText.text = aGun.mGunLevelsBullet.ToString();
        DartleText.text = dc.getGunRank (0,aGun.mGunLevelsDartleSpeed);
		ReloadText.text = dc.getGunRank(1, aGun.mGunLevelsReloadSpeed);

		GunNameText.text = aGun.mGunsName;

        // Stars step 0.4 to the right of limited; with 4 possible and 2 achieved breaks, stars 0
        // and 1 get LIMIT_SPRITE[1] and stars 2 and 3 get LIMIT_SPRITE[0].
        for (int i = 0; i < aGun.limitBreakCountMax; ++i)
        {
            GameObject copyStar = limited.gameObject;
            SpriteRenderer copyLimited = limited;
            if (i > 0) {
                copyStar = Instantiate(limited.gameObject) as GameObject;
                copyStar.transform.parent = limited.gameObject.transform.parent;
                copyLimited = copyStar.GetComponent<SpriteRenderer>();
                deleteObj[i] = copyStar;
            }
            copyStar.transform.localPosition = new Vector3(limited.gameObject.transform.localPosition.x + i * 0.4f, limited.gameObject.transform.localPosition.y, limited.gameObject.transform.localPosition.z);

            if (i > aGun.tGunsLimitBreakCount - 1) {
                copyLimited.sprite = LIMIT_SPRITE[0];
            } else {
                copyLimited.sprite = LIMIT_SPRITE[1];
            }

        }
	
        StartCoroutine(loadAsset(aGun.mGunsGraphicResourceUrl));
	}

    public void completeAssetBundle()
    {
        //完了フラグ
        assetLoadFlg = true;
    }

    /// <summary>
    /// Waits while the controller's LoadAssetFlg is set, then clears assetLoadFlg before requesting
    /// the bundle so that a true value left by an earlier load cannot end the second wait early.
    /// The sprite is read from the bundle's main asset before assetUnLoad(false) is called.
    /// </summary>
    private IEnumerator<WaitForEndOfFrame> loadAsset(string fileName)
    {
        Debug.Log(fileName);

        DLManager mDLManager = Singleton<DLManager>.GetInstance();
        //DL済みパス
        String path = mDLManager.getFilePath ("Guns", fileName);

        //AssetBundle 読込んだクラス管理インスタンス
        AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;


        //AssetBundle 読込み済みかどうか
        while (assetCtrl.LoadAssetFlg)
        {
            yield return null;
        }

        //初期化
        assetLoadFlg = false ;
        //AssetBundle 読込処理
        assetCtrl.LoadAssetBundle (path, this.gameObject);
        //AssetBundle ロード完了まで待機
        while (!assetLoadFlg) {
            yield return null;
        }

        //Image差し替え
        Gun.sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
        //メモリの開放
        assetCtrl.assetUnLoad(false);
    }

    private void actionChangeData() {
        // Advances windowMode and wraps past the last index, so three windows go 0, 1, 2, 0; only
        // that window is left active.
        if (++windowMode > viewWindow.Length - 1) {
            windowMode = 0;
        }
        for (int i = 0; i < viewWindow.Length; ++i) {
            if (i == windowMode) {
                viewWindow[i].SetActive(true);

            } else {
                viewWindow[i].SetActive(false);
            }
        }

    }
}
