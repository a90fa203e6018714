/*
 * Detects a flick that starts on this object and tells _RecvObject the direction through
 * SendMessage. A press records the cursor in viewport coordinates. From then on the cursor's
 * travel is measured every frame and on release, and a move of at least 0.2 of the screen on
 * either axis fires a flick at once, even before release. If no flick happens within 0.8 seconds
 * of accumulated frame time, the attempt is dropped.
 */
using UnityEngine;

public class FlickCtrl : TouchCtrl
{
	// -----------------------------------------------------------------------------
	public float timer;
	float flickTime = 0.8f;
	float FLICK_DISTANCE = 0.2f;

	public bool touchStarted;

	public Vector3 touchedPosition;
	public Vector3 releasedPosition;

	float mDistanceVertical;
	float mDistanceHorizontal;

	// -----------------------------------------------------------------------------
	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			GameObject obj = getTouchGameObject (_ActionCamera);
		
			if (gameObject == obj && gameObject.name == obj.name){
				
				Debug.Log("touched");
				
				touchStarted = true;
				touchedPosition = Camera.main.ScreenToViewportPoint (Input.mousePosition);
			}						
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			GameObject obj = getTouchGameObject (_ActionCamera);
			
			if (gameObject == obj && gameObject.name == obj.name){
				
				Debug.Log("released");
				
				if(touchStarted){
					if(judgeDistance()){
						flick ();
					}

					timer = 0;
					touchStarted = false;
					// Returning here keeps the per-frame check below from evaluating the same
					// release a second time.
					return;
				}
			}			
		}

		if (touchStarted) {
			if (judgeDistance()) {
				flick ();
				timer = 0;
				touchStarted = false;
			} else {		
				// The timer grows only while the cursor stays inside the threshold, and the press
				// frame itself already adds one frame's time.
				timer += Time.deltaTime;
				if (timer >= flickTime) {
					timer = 0;
					touchStarted = false;
				}
			}
		}
	}

	bool judgeDistance()
	{
		Vector3 releasedPosition = Camera.main.ScreenToViewportPoint (Input.mousePosition);
		
		// Distances are start minus current, so moving up or right gives a negative value.
		mDistanceVertical = touchedPosition.y - releasedPosition.y;
		mDistanceHorizontal = touchedPosition.x - releasedPosition.x;

		if (Mathf.Abs (mDistanceVertical) >= FLICK_DISTANCE) {
			return true;
		} else if(Mathf.Abs (mDistanceHorizontal) >= FLICK_DISTANCE) {
			return true;
		}

		return false;
	}

	void flick()
	{
		// Vertical travel is checked first, so a diagonal move past the threshold on both axes
		// counts as up or down. Example: start (0.5, 0.5) and current (0.6, 0.75) give vertical
		// -0.25, so actionFlickUp is sent.
		if (Mathf.Abs (mDistanceVertical) >= FLICK_DISTANCE) {
			Debug.Log ("FLICK VERTICAL!!");
			if (mDistanceVertical < 0) {
				Debug.Log ("UP!");	
				_RecvObject.SendMessage ("actionFlickUp", SendMessageOptions.DontRequireReceiver);
			} else if (mDistanceVertical >= 0) {
				Debug.Log ("DOWN!");	
				_RecvObject.SendMessage ("actionFlickDown", SendMessageOptions.DontRequireReceiver);
			}
		} else if (Mathf.Abs (mDistanceHorizontal) >= FLICK_DISTANCE) {
			Debug.Log ("FLICK HORIZONTAL!!");
			if (mDistanceHorizontal < 0) {
				Debug.Log ("RIGHT"); 
				_RecvObject.SendMessage ("actionFlickRight", SendMessageOptions.DontRequireReceiver);
			} else { 
				Debug.Log ("LEFT"); 
				_RecvObject.SendMessage ("actionFlickLeft", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
