/*
 * Spawns the _EvolutionTop prefab as a child on Start. When the back button fires, it sends
 * backTeamView with this object to the parent, which destroys this object and restores its own
 * children.
 */
using UnityEngine;
/// <summary>
/// Evolution menu ctrl.
/// 進化メニュー画面制御。
/// 
/// </summary>
public class EvolutionMenuCtrl : MonoBehaviour {

	public GameObject _EvolutionTop;

	TeamMenuCtrl mMainCtrl;
	
	GameObject mEvolutionTop;
	GameObject mCtrlObj;
	
	void Start(){
		//コントロールオブジェクトを指定（親を）
		mCtrlObj = this.transform.parent.gameObject;
		
		mEvolutionTop = (GameObject)Instantiate(_EvolutionTop);
		mEvolutionTop.name = _EvolutionTop.name;
		
		mEvolutionTop.transform.parent = this.transform;
	}

	#region button_evt_method
	
	
	public void backEvolutionBtn(GameObject pObject){
		Debug.Log ("EvolutionMENU:"+ pObject.name);
		
		//親のコントールオブジェクトを呼ぶ
		mCtrlObj.SendMessage("backTeamView",this.gameObject);		
			
	}
	#endregion
}
