using UnityEngine;
/*
モーションコントロール
*/
public class MotionCtrl : MonoBehaviour {


	// Use this for initialization
	void Start () {
		//スタート
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
