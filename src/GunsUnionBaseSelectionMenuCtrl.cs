/*
 * Reacts to a tap on a gun icon by choosing it as the base gun for a union. The item selection
 * menu is instantiated under the main controller on the first tap and reactivated afterwards. It
 * then receives the base gun and icon, shows its items, and the scene state switches to item
 * selection. This menu hides itself at once, or after 0.1 s during the tutorial through
 * disactiveSelf, which may also advance the tutorial.
 */
using UnityEngine;
using NodeInfo;

public class GunsUnionBaseSelectionMenuCtrl : CompositionMenuBase {
	
	public GameObject _UnionItemSelectionMenu;
	public BtnGunIcon mSelectedBtnGunIcon;
	public GunListBase mGunsListBaseSelection;
	
	public GunsUnionBaseSelectionMenuCtrl() {}
	
	void actionBtnGunIcon(GameObject pObj) {
		BtnGunIcon scptBtnGunIcon = pObj.GetComponent<BtnGunIcon>();
		GunEntity mGunEntity = scptBtnGunIcon.mGunEntity;
		mSelectedBtnGunIcon = scptBtnGunIcon;
		
		Debug.Log("gunEntity:" + mGunEntity.tGunsId);
		
		// The menu is created and linked back to this controller only once. Later taps reuse it.
		if(mMainCtrl.mGunsItemSelectionMenu == null) {
			mMainCtrl.mGunsItemSelectionMenu = Instantiate( _UnionItemSelectionMenu ) as GameObject;
			mMainCtrl.mGunsItemSelectionMenu.name = _UnionItemSelectionMenu.name;
			mMainCtrl.mGunsItemSelectionMenu.transform.parent = mMainCtrl.transform;
			mMainCtrl.mGunsItemSelectionMenu.GetComponent<GunsUnionItemSelectionMenuCtrl>().setParentCtrl(this);
		} else {
			mMainCtrl.mGunsItemSelectionMenu.SetActive(true);
		}
		
		GunsUnionItemSelectionMenuCtrl mGunsUnionItemSelectionMenuCtrl = mMainCtrl.mGunsItemSelectionMenu.GetComponent<GunsUnionItemSelectionMenuCtrl>();
		mGunsUnionItemSelectionMenuCtrl.setBaseGun(mGunEntity);
		mGunsUnionItemSelectionMenuCtrl.setItemSelectedObjectParams(mGunsUnionItemSelectionMenuCtrl.mBaseGunSprite.gameObject, mSelectedBtnGunIcon);
		mMainCtrl.mGunsItemSelectionMenu.GetComponent<GunsUnionItemSelectionMenuCtrl>().showSetItems();
		mMainCtrl.changeScene(CompositionMenuCtrl.COMPOSITION_STATE.GUNS_ITEM_SELECTION);
		
		if(GameCtrl.GetInstance()._IsTutorial) {
			Invoke("disactiveSelf", 0.1f);
		} else {
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hides this menu and, if the tutorial is at the "unionGunItem" step, moves it forward.
	/// </summary>
	void disactiveSelf() {
		gameObject.SetActive(false);
		if(mMainCtrl.mMainCtrl.mTutorialManager.mScene == "unionGunItem") {
			mMainCtrl.mMainCtrl.goOnTutorial();
		}
	}
}
