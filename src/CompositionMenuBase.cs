/*
 * Shared base for composition menu parts: Awake caches the controller on compositionMenu, and
 * setPercentageScale sets local scale to (pPercent, 1, 1), so 0.5 halves the width.
 */
using UnityEngine;

public class CompositionMenuBase : MonoBehaviour {

    public CompositionMenuCtrl mMainCtrl;
    void Awake(){
       mMainCtrl =  GameObject.Find("compositionMenu").GetComponent<CompositionMenuCtrl>();
    }

    public void setPercentageScale(GameObject pObj,float pPercent){
        Vector3 lScale = new Vector3(1,1,1);
        lScale.x *= pPercent;
        pObj.transform.localScale = lScale;

    }
}
