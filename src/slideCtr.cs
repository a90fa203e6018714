/*
 * Links a slider handle and a scrolled object both ways. While dragged, the handle follows the
 * pointer and MovePosition maps its place onto ScrollObj's range; otherwise SetBarPosition maps
 * ScrollObj back onto the handle. The handle spans max down to min and the scroll spans scrollMax
 * down to scrollMin, with the handle at max matching ScrollObj at scrollMin. Dragging ends on
 * mouse-button release.
 */
using UnityEngine;

public class slideCtr : MonoBehaviour {
	
	public float max;
	
	public float min ;
	
	float moveDistance ;
	
	
	public float scrollMax;
	
	public float scrollMin ;
	
	public GameObject ScrollObj;
	
	public  bool dragFlg = false; 
	

	
	public float percent;
	
	Vector3 offsetPosition ;  
	
	Vector3 touchPosition ; 
	
	void Start () {
		moveDistance = max - min;
		Vector3 a = transform.localPosition;
		a.y = max;
		transform.localPosition = a;
		
	}
	


	void Update () {
		if(dragFlg)
		{
			MovePosition();
			
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.y, Input.mousePosition.y, transform.localPosition.z));  
			
			transform.localPosition = new Vector3(transform.localPosition.x ,mousePos.y ,transform.localPosition.z );
		}else
		{
			SetBarPosition() ;
		}

		if(Input.GetMouseButtonUp(0))
		{
			dragFlg = false;
		}
		
		// Clamps world y after the moves above, so dragging can't carry the handle past max or
		// min.
		if(transform.position.y > max)
		{
			transform.position = new Vector3(transform.position.x , max ,transform.position.z);
		}else if(transform.position.y < min)
		{
			transform.position = new Vector3(transform.position.x , min ,transform.position.z);
		}

	}
	
	void actionslideSide()
	{
		dragFlg = true;
	}

	
	public void SetBarPosition ()
	{
		float barDistance = scrollMax - scrollMin;

		float ballDistance = scrollMax - ScrollObj.transform.position.y;
		
		if(ballDistance == 0)
		{
			percent = 0;
		}else
		{
		percent = ballDistance/ barDistance;
		}

		ballDistance = percent * moveDistance;

		transform.localPosition = new Vector3(transform.localPosition.x , ballDistance + min , transform.localPosition.z );
	}
	
	public void MovePosition ()
	{
		float barDistance = scrollMax - scrollMin;
		
		float ballDistance = max - transform.position.y;
		
		if(ballDistance == 0)
		{
			percent = 0;
		}else
		{
		// With max 2, min 0 and the handle at 1.5, percent is 0.25; with scrollMin 0 and scrollMax
		// 4, ScrollObj moves to 1.
		percent = ballDistance/moveDistance;
		}
		
		ballDistance = percent * barDistance;
		
		ScrollObj.transform.localPosition = new Vector3(ScrollObj.transform.localPosition.x , ballDistance +scrollMin , ScrollObj.transform.localPosition.z );
	}
	
}
