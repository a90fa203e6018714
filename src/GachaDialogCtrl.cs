/*
 * Relays the gacha dialog's yes and no buttons to the GachaMenuCtrl that setMainCtrl must supply
 * first. Yes starts a single gacha, and no re-enables the menu buttons.
 */
using UnityEngine;

public class GachaDialogCtrl : MonoBehaviour {
	
	private GachaMenuCtrl mMainCtrl;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void setMainCtrl(GameObject pObj){
		mMainCtrl = pObj.GetComponent<GachaMenuCtrl>();
	}
	
	public void actionBtnYes(GameObject pObject)
	{
		Debug.Log("MENU:"+pObject.name);
		
		mMainCtrl.StartSingleGacha();
	}
	
	public void actionBtnNo(GameObject pObject)
	{
		Debug.Log("MENU:"+pObject.name);
		
		mMainCtrl.setBtnActive();
	}
	
	public void actionBtnTenTimes(GameObject pObject)
	{
		
	}
}
