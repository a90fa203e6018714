/*
 * Places the children on a ring and lets the player spin it by dragging, then snaps it to the
 * nearest child's slot. radnow is the ring angle in degrees, radSqr = 360 / child count is the
 * slot spacing, and every iTween tween writes radnow through the auto callback.
 */
using UnityEngine;
using System.Collections;

public class RotateCtrl : MonoBehaviour {

	public float radius;
	public int radnow;

	public int ArrayNum;
	public float radSqr;

	public float Height;

	public int speed;
	private bool DragFlg;

	public bool autoFlg = true;
	public bool dragCtrl;

	private Vector3 TapdPosition;
	private Vector3 TapPosition;
	private int StartPosition;

	public GameObject TargetObj;

	private bool autoMoveFlg;

	public int arrayMax;

	private bool flickFlg;

	public void setObj(){


		ArrayNum = transform.childCount;

		radSqr = 360f / transform.childCount;
		for (int i = 0; i < ArrayNum; i++) {
			// Child i sits at radnow - i * radSqr - 90 degrees, with sin used for depth and,
			// divided by Height, for height; with radnow 0, child 0 lands at (0, -radius/Height,
			// -radius).
			double rad = (radnow - (radSqr * i) - 90) * System.Math.PI / 180;
			
			float w = (float)System.Math.Cos (rad) * radius;
			float h = (float)System.Math.Sin (rad) * radius;
			
			transform.GetChild (i).transform.localPosition = new Vector3 (w, h / Height, h);
		}

		// When autoFlg is off, ArrayNum becomes arrayMax, so autoMove and the flick limits only
		// consider the first arrayMax slots.
		if (!autoFlg)
						ArrayNum = arrayMax;
	}



	/// <summary>
	/// Records the pointer in world space at the ring's screen depth, remembers the starting angle,
	/// opens a 0.2 s flick window and starts dragging; nothing happens while dragCtrl is false.
	/// </summary>
	void actionTouchDown ()
	{
	
		if (!dragCtrl)
						return;
		TapdPosition = Camera.main.WorldToScreenPoint (transform.position);
		TapdPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, TapdPosition.z));

		StartPosition = radnow;

		StartCoroutine (flickCheck(0.2f));
		StartDrag ();
	}

	private void autoMove(){
		int val=999;
		int target=0;

		if(radnow<0)
			radnow+=360;
		else if(radnow>360)
			radnow-=360;

		// Slot 0 counts as 360 once radnow is past 180, so radnow 350 is 10 from slot 0 rather
		// than 350.
		for (int i=0;i<ArrayNum;i++) {
			int tmpRad = i*(int)radSqr;

			if(tmpRad==0&&radnow>180)
				tmpRad=360;

			tmpRad=System.Math.Abs((int)(radnow-tmpRad));

			if(tmpRad>360)
				tmpRad-=360;
			else if(tmpRad<0)
				tmpRad+=360;

			if(val>tmpRad){
				val=tmpRad;
				target=i*(int)radSqr;
			}
		}

		// Moves the target by a full turn when radnow is still over one slot away, so the tween
		// goes the short way: radnow 355 with radSqr 90 picks slot 0, then target becomes 360.
		if (radnow > target + radSqr) {
			target+=360;
		}
		else if (radnow < target - radSqr) {
			target-=360;
		}

		Debug.Log(radnow + ";");
		Debug.Log (target.ToString ());
		autoMoveFlg = true;
		iTween.ValueTo(this.gameObject, iTween.Hash("from", radnow, "to", target, "time",  0.5f, "onupdate", "auto"));
	}

	IEnumerator flickCheck(float time){
		flickFlg = true;

		yield return new WaitForSeconds(time);

		flickFlg = false;
				}

	public void setPos(int num){
		dragCtrl = false;
		Debug.Log ("setCharacter" + num);

		// Dragging stays off while tweening to slot num over 0.2 s, and setPosComplete turns it
		// back on.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", radnow, "to", num*radSqr, "time",  0.2f, "onupdate", "auto","oncomplete","setPosComplete"));
	
	}

	public void setPosComplete(){
		dragCtrl = true;

	}

	void auto(float value){
		radnow = (int)value;

	}

	void Update(){
		if(radnow<0)
			radnow+=360;
		else if(radnow>360)
			radnow-=360;

		if (dragCtrl) {		
			if (Input.GetMouseButtonUp (0)) {

				if(flickFlg){

					// A flick moves two thirds of a slot in the drag direction. Going past the
					// last slot to the right wraps to 360; going below 0 to the left wraps to the
					// last slot as a negative angle, such as -90 with four slots. autoMove then
					// snaps to the exact slot.
					float ang = radnow;

					if(TapPosition.x>TapdPosition.x){
						ang+=(radSqr/3)*2;
						if(ang>radSqr*(ArrayNum-1))
							ang=360;
	
						}else if(TapPosition.x<TapdPosition.x){
						ang-=(radSqr/3)*2;
						Debug.Log(ang + ";" + (radSqr*(ArrayNum-1)-360).ToString());
						if(ang<0){
							ang=radSqr*(ArrayNum-1)-360;
							Debug.Log(ang + ";");
						}
						else if(ang>radSqr*(ArrayNum-1))
							ang=radSqr*(ArrayNum-1);
					}

					iTween.ValueTo(this.gameObject, iTween.Hash("from", radnow, "to", ang, "time",  0.5f, "onupdate", "auto", "oncomplete","autoMove"));
				}else{
					autoMove();
				}
					DragFlg = false;
			}
		
			if (DragFlg) {
			
		
				TapPosition = Camera.main.WorldToScreenPoint (transform.position);
				TapPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, TapdPosition.z));
				// The distance is cut to whole world units, so a 1.7-unit drag at speed 30 turns
				// the ring 30 degrees.
				int dis = (int)(TapPosition.x - TapdPosition.x);
				radnow = StartPosition + (dis) * speed;
			}

			setObj ();
		}
	}

	public void StartDrag(){
		iTween.Stop (this.gameObject);
		DragFlg = true;
	}
}
