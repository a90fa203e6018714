/*
 * Handles gun icon taps by only fetching the tapped icon's BtnGunIcon component.
 */
using UnityEngine;
using NodeInfo;
using DeviceInfo;

public class GunPickBase : MonoBehaviour {
	public GunPickBase() {}
	void actionBtnGunIcon(GameObject pObj) {
		BtnGunIcon mScriptBtnService=pObj.GetComponent<BtnGunIcon>();
	}
}
