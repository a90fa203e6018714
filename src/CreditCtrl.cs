/*
 * Fades the object in from transparent over 0.5 s and enables its collider only afterwards;
 * actionCredit fades it out over 0.2 s, then destroys it.
 */
using UnityEngine;

public class CreditCtrl : MonoBehaviour {

	void Start () {

		iTween.FadeFrom(gameObject,iTween.Hash("time",0.5f,"a",0f));

		Invoke("setCollider",0.5f);
	
	}
	
	public void setCollider(){
		gameObject.collider.enabled=true;
	}

	private void actionCredit(){

		iTween.FadeTo(gameObject,iTween.Hash("time",0.2f,"a",0f));
		
		Invoke("destroySelf",0.2f);
	}

	private void destroySelf(){
		Destroy(gameObject);
	}
}
