/*
 * Lets the player pick up to eight material guns for a union by tapping icons. The picks are kept
 * in tap order in mBtnItemIconSelected, and each icon is numbered by its place in that list. Armed
 * guns and the gun chosen as base are refused with an alert that has one OK button bound to
 * OKMethod. OK asks the linked item selection control to show the chosen items, then goes back
 * through the main control. setUnionItemSelectionCtrl must run before OK, since actionBtnOK uses
 * that link.
 */
using UnityEngine;
using System.Collections.Generic;

using System;


public class GunsUnionMaterialSelectionMenuCtrl : CompositionMenuBase {

	

	public GunsUnionItemSelectionMenuCtrl mUnionItemSelectionCtrl;

	public List<GameObject> mBtnItemIconSelected;

	public GunListBase mGunListBase;

	

	/// <summary>
	/// Toggles one icon. An unselected icon is appended and numbered with the new Count; a selected
	/// one is removed and the rest are renumbered. The armed and base checks come first, so such
	/// guns never enter the list.
	/// </summary>
	void actionBtnGunIcon (GameObject pObj){

		BtnGunIcon gunIcon = pObj.GetComponent<BtnGunIcon>();


		if(gunIcon.checkIsArmed())
		{
			Debug.Log("Is Armed!");
			alertCantSelectArmedGun();
			return;
		}

		if(gunIcon.checkIsBase())
		{
			Debug.Log("Is base!");
			alertCantSelectBaseGun();
			return;
		}

		if(!gunIcon.checkIsSelected())
		{
			if(checkAbleToAddItem() == false)
			{
				Debug.Log("Can't Add");
				return;
			}
			gunIcon.setSelectedBadge(true);

			mBtnItemIconSelected.Add(pObj);
			gunIcon.setSelectedNumber(mBtnItemIconSelected.Count);

			// During the tutorial, picking a material moves the scene from unionGunSelectMaterial
			// to unionGunOKItem. The second test then sees the new value, so the tutorial goes on
			// in the same tap.
			if(GameCtrl.GetInstance()._IsTutorial){
				Debug.Log("mScene:"+mMainCtrl.mMainCtrl.mTutorialManager.mScene);

				if(mMainCtrl.mMainCtrl.mTutorialManager.mScene == "unionGunSelectMaterial"){
					mMainCtrl.mMainCtrl.mTutorialManager.mScene = "unionGunOKItem";
				}
				if(mMainCtrl.mMainCtrl.mTutorialManager.mScene == "unionGunOKItem"){
					mMainCtrl.mMainCtrl.goOnTutorial();
				}
			}
		}
		else
		{
			gunIcon.setSelectedBadge(false);

			// Removing from the middle leaves a gap. For example, picks A, B, C numbered 1, 2, 3
			// lose B, and C is renumbered to 2. With the list empty there is nothing to renumber.
			mBtnItemIconSelected.Remove(pObj);
			if(mBtnItemIconSelected.Count > 0)
			{
				resetSelectedNumbers();
			}
			
		}
	}

	void actionBtnOK(){
		Debug.Log ("FIXED!");
		mUnionItemSelectionCtrl.showSetItems();
		mMainCtrl.actionBtnBack();
		
	}

	void actionBtnDisplayOrder(){
		Debug.Log ("DISPLAY ORDERING");
	}

	void alertCantSelectArmedGun(){
		
		string[] strArray = new string[] {"装備中の銃は\n素材にできません。"};
		string[] method = new string[] {"OKMethod"};
		string[] btn = new string[] {"OK"};
		AlertViewCtrl.Instance.OpenView(strArray, gameObject, btn, method, 60, 50, 1.5f, -16.0f);
	}
	
	void alertCantSelectBaseGun(){
		
		string[] strArray = new string[] {"ベースとして選択中の銃は\n素材にできません。"};
		string[] method = new string[] {"OKMethod"};
		string[] btn = new string[] {"OK"};
		AlertViewCtrl.Instance.OpenView(strArray, gameObject, btn, method, 60, 50, 1.5f, -16.0f);
	}

	void OKMethod(){
		Debug.Log ("OK");
	}

	public void setUnionItemSelectionCtrl(GameObject pObj){
		mUnionItemSelectionCtrl = pObj.GetComponent<GunsUnionItemSelectionMenuCtrl>();
	}

	void resetSelectedNumbers()
	{
		for(int i = 0 ; i < mBtnItemIconSelected.Count ; i++)
		{
			BtnGunIcon gunIcon = mBtnItemIconSelected[i].GetComponent<BtnGunIcon>();
			gunIcon.setSelectedNumber(1+i);
		}
		
	}

	bool checkAbleToAddItem()
	{
		// Eight picks at most; a ninth tap is ignored with no alert.
		if (mBtnItemIconSelected.Count >= 8)
		{
			return false;
		}

		return true;

	}

}
