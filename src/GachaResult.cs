using UnityEngine;

/// <summary>
/// Gun or costume detail window (gacha result, list detail). Its close button (child "BtnClose",
/// TouchUpCtrl to this object) closes it and tells the caller set by setCallBack ("viewClose").
/// </summary>
public class GachaResult : MonoBehaviour
{
	private GameObject mCallBackObj;

	public void setGunDate(GunEntity pGun)
	{
		GetComponentInChildren<SetGunData>().setGuneView(pGun);
	}

	void setCosDate(CostumeEntity pCostume)
	{
		GetComponentInChildren<SetCostumeData>().setCosData(pCostume);
	}

	void setCallBack(GameObject pObj)
	{
		mCallBackObj = pObj;
	}

	void actionBtnClose(GameObject pButton)
	{
		if (mCallBackObj != null) {
			mCallBackObj.SendMessage("viewClose");
		}
		Destroy(gameObject);
	}
}
