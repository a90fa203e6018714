/*
 * Builds the union screen under this menu and links the two controllers, then hands the back
 * button to the team menu.
 */
using System;
using UnityEngine;

public class GirlUnionMenuCtrl : MonoBehaviour
{
	public GameObject _GirlUnionTop;

	private TeamMenuCtrl mMainCtrl;

	private GameObject mUnionTop;

	private int mSelectBaseCharacter;

	private void Start()
	{
		mUnionTop = (UnityEngine.Object.Instantiate(_GirlUnionTop) as GameObject);
		mUnionTop.name = _GirlUnionTop.name;
		mUnionTop.transform.parent = base.transform;
		// The top screen gets this object so it can call back into this menu.
		mUnionTop.GetComponent<GirlUnionTopCtrl>().setMainCtrl(base.gameObject);
	}

	public void setMainCtrl(GameObject pObj)
	{
		mMainCtrl = pObj.GetComponent<TeamMenuCtrl>();
	}

	public void backUnionBtn(GameObject pObject)
	{
		UnityEngine.Debug.Log("UnionMENU:" + pObject.name);
		mMainCtrl.backTeamView(base.gameObject);
	}
}
