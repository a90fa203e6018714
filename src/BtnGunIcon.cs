/*
 * Shows one gun as a selectable icon in a list. setGunEntity fills in the level number and picks
 * the rarity and type sprites from the GunEntity. It then starts a coroutine that loads the gun
 * picture from an asset bundle through the shared AssetBundleLoadCtrl, and the picture appears
 * only when that load finishes. The badges show a three-value state (NONE, BASE, SELECTED) plus a
 * separate armed flag, and the check methods read these back for callers.
 */
using System.Collections;
using System.Collections.Generic;
using DownLoadNameSpace;
using UnityEngine;

public class BtnGunIcon : MonoBehaviour
{
	public GameObject BASE_BADGE;

	public GameObject SELECTED_BADGE;

	public GameObject ARMED_BADGE;

	public SpriteRenderer mGunSprite;

	public SpriteRenderer mGunType;

	public BmpFontNum mGunLevel;

	public SpriteRenderer mGunRarityIcon;

	public TextMesh mSelectedNumber;

	public Sprite[] GUN_TYPE_SPRITES;

	public Sprite[] GUN_RARITY_SPRITES;

	public GunEntity mGunEntity;

	public bool isArmed;

	public BtnGunIcon.ITEM_STATE state;

	/// <summary>
	/// Cleared just before the bundle request and set by completeAssetBundle; loadGunAsset polls it
	/// to know the requested bundle is ready.
	/// </summary>
	private bool assetLoadFlg;

	/// <summary>
	/// Sets the BASE badge directly instead of going through changeBadge, so SELECTED_BADGE is left
	/// as it was.
	/// </summary>
	public void setIsBase()
	{
		this.BASE_BADGE.SetActive(true);
		this.state = BtnGunIcon.ITEM_STATE.BASE;
	}

	public void unsetIsBase()
	{
		this.BASE_BADGE.SetActive(false);
		this.state = BtnGunIcon.ITEM_STATE.NONE;
	}

	/// <summary>
	/// Armed is kept apart from state, so an icon can be armed and also BASE or SELECTED; nothing
	/// shown here clears it.
	/// </summary>
	public void setIsArmed()
	{
		this.ARMED_BADGE.SetActive(true);
		this.isArmed = true;
	}

	public void setGunEntity(GunEntity pGunEntity)
	{
		this.mGunEntity = pGunEntity;
		this.mGunLevel.ChangeNum(this.mGunEntity.tGunsLevel);
		// Keeps the renderer hidden until loadGunAsset assigns the newly loaded sprite and turns
		// it back on.
		this.mGunSprite.enabled = false;
		this.BASE_BADGE.SetActive(false);
		this.SELECTED_BADGE.SetActive(false);
		// Rarity and type values start at 1: rarity 1 picks index 0, rarity 3 picks index 2. A
		// value of 0, or one above the array length, throws IndexOutOfRangeException.
		this.mGunRarityIcon.sprite = this.GUN_RARITY_SPRITES[this.mGunEntity.mGunRarity - 1];
		this.mGunType.sprite = this.GUN_TYPE_SPRITES[this.mGunEntity.mGunsTypes - 1];
		base.StartCoroutine(this.loadGunAsset(this.mGunEntity.mGunsGraphicResourceUrl, "Guns", this.mGunSprite));
	}

	public void completeAssetBundle()
	{
		this.assetLoadFlg = true;
	}

	private IEnumerator loadGunAsset(string fileName, string folderPath, SpriteRenderer target)
	{
		Debug.Log(folderPath + "/" + fileName);
		DLManager mDLManager = Singleton<DLManager>.GetInstance();
		string path = mDLManager.getFilePath(folderPath, fileName);
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		// The loader is a single shared instance with one mAssetBundle slot, so this waits until
		// any other load has finished before starting.
		while (assetCtrl.LoadAssetFlg)
		{
			yield return null;
		}
		// Reset before the request so that a completion left over from an earlier load cannot end
		// the wait below too early.
		this.assetLoadFlg = false;
		assetCtrl.LoadAssetBundle(path, base.gameObject);
		while (!this.assetLoadFlg)
		{
			yield return null;
		}
		// The sprite is read from mainAsset before assetUnLoad is called, while the bundle is
		// still loaded.
		target.sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
		assetCtrl.assetUnLoad(false);
		this.mGunSprite.enabled = true;
	}

	public bool checkIsSelected()
	{
		return this.state == BtnGunIcon.ITEM_STATE.SELECTED;
	}

	public bool checkIsBase()
	{
		return this.state == BtnGunIcon.ITEM_STATE.BASE;
	}

	public bool checkIsArmed()
	{
		return this.isArmed;
	}

	public void setSelectedBadge(bool pFlg)
	{
		if (pFlg)
		{
			this.state = BtnGunIcon.ITEM_STATE.SELECTED;
		}
		else
		{
			// Passing false always returns to NONE, even if the icon was BASE, which hides both
			// badges.
			this.state = BtnGunIcon.ITEM_STATE.NONE;
		}
		this.changeBadge();
	}

	private void changeBadge()
	{
		switch (this.state)
		{
		case BtnGunIcon.ITEM_STATE.NONE:
			this.BASE_BADGE.SetActive(false);
			this.SELECTED_BADGE.SetActive(false);
			break;
		case BtnGunIcon.ITEM_STATE.BASE:
			this.BASE_BADGE.SetActive(true);
			this.SELECTED_BADGE.SetActive(false);
			break;
		case BtnGunIcon.ITEM_STATE.SELECTED:
			this.BASE_BADGE.SetActive(false);
			this.SELECTED_BADGE.SetActive(true);
			break;
		}
	}

	public void setSelectedNumber(int pNumber)
	{
		// Concatenation turns the int into text, so 3 becomes "3".
		this.mSelectedNumber.text = string.Empty + pNumber;
	}

	public enum ITEM_STATE
	{
		NONE,
		BASE,
		SELECTED
	}
}
