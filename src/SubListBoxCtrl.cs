/*
 * Builds a vertical list of button boxes, one per character, as children of this object, and
 * destroys them again on request. Each box is initialised with its character and sends its touches
 * back here, where the handlers only log the pressed object's name.
 */
using UnityEngine;

// -- クラス定義 -----------------------------------------------

/// <summary>
/// チーム編成メイン処理
/// </summary>
public class SubListBoxCtrl : MonoBehaviour {
	// -- メンバ変数 -------------------------------------------
    public GameObject _BtnSubBox;

    GameObject[] mObj;
    TeamEditTopCtrl mMainCtrl;

    void Start()
	{
        
    }

    public void setMainCtrl(GameObject pObj) {
        mMainCtrl = pObj.GetComponent<TeamEditTopCtrl>();
    }

    public void setCharaListBox(CharacterEntity [] pCharaList) {
        float space = 1.8f;
        mObj = new GameObject[pCharaList.Length];
        for (var i = 0; i < pCharaList.Length; i++)
        {
            mObj[i] = Instantiate(_BtnSubBox) as GameObject;
            mObj[i].name = _BtnSubBox.name;
            mObj[i].transform.parent = this.transform;
            // Rows sit 1.8 units apart starting at -0.88, so row 0 is at -0.88 and row 2 at -4.48.
            float posY = space * (i * -1) + -0.88f;
            mObj[i].transform.localPosition = new Vector3(4f, posY, -0.5f);
            mObj[i].transform.transform.localScale = new Vector3(0.87f, 0.87f, 0.87f);
            mObj[i].GetComponent<BtnSubBoxCtrl>().initValue(pCharaList[i]);
            mObj[i].GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
        }
    }

    public void removeListBox() {
        // Works on the array from the last setCharaListBox call, so that call must come first.
        for (var i = 0; i < mObj.Length; i++)
        {
            Destroy(mObj[i]);
        }    
    }

    public void actionBtnRemove(GameObject pObject)
    {
        Debug.Log("MENU:" + pObject.name);
    }

    public void actionBtnSubBox(GameObject pObject)
    {
        Debug.Log("MENU:" + pObject.name);
    }
}
