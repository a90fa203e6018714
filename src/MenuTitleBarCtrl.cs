/*
 * Sets the text of the TextMesh on the child named MenuText, looking the child up on every call.
 */
using UnityEngine;

public class MenuTitleBarCtrl : MonoBehaviour {
	private GameObject mMenuText;


	void Start () {
	}
	
	public void SetTitleText(string pStr){
		mMenuText = transform.FindChild("MenuText").gameObject;
		mMenuText.GetComponent<TextMesh>().text = pStr;
		
	}
}
