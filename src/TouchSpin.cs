/*
 * Turns vertical drags on a "Touch_Spin" collider into a value sent to every object tagged Girls.
 * A touch beginning on the collider sets the reference position. Each move over it sends the y
 * change since the last position, scaled by adjVal, through GetTouchValue, and then moves the
 * reference.
 */
using UnityEngine; 
using System.Collections.Generic;
using MathExtension;	// スムーズ用

public class TouchSpin : MonoBehaviour { 
	public Camera _GameCamera;	// 2Dカメラの取得
	Vector3 lastPosition;
	private float yDist;
	private GameObject[] girls;
	private float adjVal = 0.01f; // 距離による微数

	private static Dictionary<string, int> rt;
	private static Dictionary<string, int> ru;

	void Start () { 
		// Captured once, so Girls objects created later get no messages.
		girls = GameObject.FindGameObjectsWithTag ("Girls");
		
	}
	
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 0){
			foreach (Touch t in Input.touches) {
				switch (t.phase) {
				case TouchPhase.Began:	// タッチ開始
					Click (t.position);
					break;
				case TouchPhase.Moved:	// スワイプ中
					Drag (t.position);
					break;
				}
			}

		}

	}
	
	void Click(Vector3 input){
		Ray ray = _GameCamera.ScreenPointToRay (input);
		
		RaycastHit hit;
		
		// Physics.Raycast hits only 3D colliders, so the target needs one.
		if (Physics.Raycast(ray,out hit)) {
			GameObject target = hit.collider.gameObject;
			switch(target.tag){
			case "Touch_Spin":
				lastPosition = input;
				break;
			}
		}
	}
	
	void Drag(Vector3 input){
		Ray ray = _GameCamera.ScreenPointToRay (input);
		RaycastHit hit;
		if (Physics.Raycast(ray,out hit)) {
			GameObject target = hit.collider.gameObject;
			switch(target.tag){
			case "Touch_Spin":
				Vector3 transPos = input;
				yDist = transPos.y - lastPosition.y;
				Debug.Log("NowPos:" + transPos);
				Debug.Log("LastPos:" + lastPosition);
				Debug.Log("yDist:" + yDist);
				lastPosition = transPos;

				// Pixels become a value: a 50-pixel upward move gives 0.5, and downward moves give
				// negative values.
				float setVal = yDist * adjVal;

				foreach(GameObject girl in girls){
					girl.SendMessage("GetTouchValue", setVal);

				}
				break;
			}
		}
	}
}
