/*
 * Base component that turns mouse input, or the first touch on Android and iPhone, into virtual
 * callbacks that subclasses override. Update routes input to OnClick, OnDrag and OnDrop, and it
 * times the press in mTapCount while a tap is active. A drag more than 0.35 s after the press is
 * treated as a long tap. OnDrop raycasts to record lastHitObject, then sorts the release into a
 * flick in one of four directions or a plain TouchEnded, and calls resetTapPoint.
 */
using UnityEngine;
using System;

public class ViewTouchCtrl : MonoBehaviour
{
		public bool isViewTouch ;
		public bool isSmartPhone ;

		public bool isStartTap;
		public bool isLongTap;
	
		/// <summary>
		/// Seconds since the press began. It grows in Update only while isStartTap is true.
		/// </summary>
		private float mTapCount;
		public GameObject lastHitObject;
		/// <summary>
		/// Stays the start point for flick direction, even on a long tap, where distance is
		/// measured from mTapLastFrame instead.
		/// </summary>
		private Vector3 mTapBegan;        
		private Vector3 mTapLastFrame;
		private Vector3 mTapEnded;
		
		
		private float distanceHorizontal;
		private float distanceVertical;
		private Vector3 currentPositon, lastPositon;
		


		// Use this for initialization
		public virtual void Start ()
		{

				isViewTouch = true;

				isStartTap = false;
				isLongTap = false;
			
				// The device type is chosen once, by substring match on the OS string; any OS not
				// matched falls back to mouse input.
				if (SystemInfo.operatingSystem.Contains ("Mac")) {
						isSmartPhone = false;
				} else if (SystemInfo.operatingSystem.Contains ("Android")) {
						isSmartPhone = true;

				} else if (SystemInfo.operatingSystem.Contains ("iPhone")) {
						isSmartPhone = true;

				} else {
						isSmartPhone = false;

				}
		}
	
		// Update is called once per frame
	public virtual void Update ()
        {  
				if(isViewTouch){																	
                	moveAction();
				}
			
				if (isStartTap) {
					// This runs after moveAction, so a drag in the same frame sees the time
					// counted up to the previous frame.
					mTapCount += 1f * Time.deltaTime;
				}
                 
        }
	
		void moveAction ()
		{
				if (!isSmartPhone) {
						moveUnity ();
				} else {
						moveSmartPhone ();

				}
		}
		void moveUnity ()
		{						   
				if (Input.GetMouseButtonDown (0)) { 
						OnClick (Input.mousePosition);
				}
				// GetMouseButton is also true in the frame the button goes down, so OnDrag runs
				// right after OnClick with mTapCount at 0.
				if (Input.GetMouseButton (0)) {
						OnDrag (Input.mousePosition);
				}
				if (Input.GetMouseButtonUp (0)) {		
						OnDrop (Input.mousePosition);
				}				
		}

		void moveSmartPhone ()
		{
				if (Input.touchCount > 0) {
						Touch touch = Input.GetTouch (0);
						// Stationary and Canceled phases are not handled, so a held finger
						// produces no OnDrag and a cancelled touch produces no OnDrop.
						switch (touch.phase) {
						case TouchPhase.Began: 
								OnClick (touch.position);
								break;

						case TouchPhase.Moved:
								OnDrag (touch.position);
								break;
				
						case TouchPhase.Ended:			
								OnDrop (touch.position);
								break;
						}
				}
		}

        void OnClick (Vector3 input)
        {
			Debug.Log ("OnClick");
			TouchBegan(input);
            mTapBegan = input; 
		    // The timer restarts on each press, and setting isStartTap makes Update count it.
		    mTapCount = 0f;
			isStartTap = true;
			distanceHorizontal = 0f;
			distanceVertical = 0f;						      			    

		}
		
        void OnDrag (Vector3 input)
        { 
			if(isStartTap){   
			Debug.Log ("OnDrag");		
			// After 0.35 s, each drag frame fires LongTapGesture and moves mTapLastFrame, so the
			// long-tap release distance only covers movement since the last drag.
			if(mTapCount > 0.35f){
				isLongTap = true;							
				LongTapGesture(input);
				mTapLastFrame = input;										 			
			} else {
				isLongTap = false;
			}
			TouchMoved(input);  
			}                
		}


		
        void OnDrop (Vector3 input)
        {                 
				Ray  mRay= Camera.main.ScreenPointToRay(input);
                RaycastHit mHit= new RaycastHit(); 
                // The ray is cast up to 10000 units for every release, tap or not. If nothing is
                // hit, lastHitObject keeps its previous value.
                if (Physics.Raycast(mRay,out mHit ,10000)) {        

                   lastHitObject = mHit.collider.gameObject;


				}	
			if(isStartTap){
			Debug.Log ("OnDrop");
								
			if(isLongTap){
			isStartTap = false;
			isLongTap = false;

				Debug.Log("スワイプ判定");
				mTapEnded = input;      
			 	distanceHorizontal =System.Math.Abs( mTapEnded.x - mTapLastFrame.x );
				Debug.Log ("distanceHorizontal" +distanceHorizontal);
                distanceVertical =System.Math.Abs( mTapEnded.y - mTapLastFrame.y );
				Debug.Log ("distanceVertical" +distanceVertical);
                //四方向へのスワイプ
				if (distanceHorizontal >=1.5f || distanceVertical >=1.5f) {
                    if (distanceHorizontal > distanceVertical) { //始点から終点への距離が横の方が大きい
                        if (mTapEnded.x > mTapBegan.x) {
                            //右方向へのスワイプを検出
							Debug.Log("右にスワイプ");
                            FlickRightGesture (input);
                        } else {
                            //左方向へのスワイプを検出
							Debug.Log("左にスワイプ");
                            FlickLeftGesture (input);
                        }
                    } else {
                        // In screen coordinates y grows upward, so a smaller end y than start y
                        // means a downward flick.
                        if (mTapEnded.y < mTapBegan.y) {
                            //下方向へのスワイプを検出                          				
							Debug.Log("下にスワイプ");	
							FlickDownGesture (input);                    			
                        } else {
                            //上方向へのスワイプを検出                          				
							Debug.Log("上にスワイプ");	
							FlickUpGesture (input);		
                        }
                    }
				} else {
					//移動距離が足りない場合
					TouchEnded(input);			
				}               
			
			
			} else { 
			isStartTap = false;

				Debug.Log("フリック判定");
				mTapEnded = input;      
			 	distanceHorizontal =System.Math.Abs( mTapEnded.x - mTapBegan.x );
				Debug.Log ("distanceHorizontal" +distanceHorizontal);
                distanceVertical =System.Math.Abs( mTapEnded.y - mTapBegan.y );
				Debug.Log ("distanceVertical" +distanceVertical);
                //四方向へのスワイプ
				if (distanceHorizontal >=20f || distanceVertical >=20f) {
                    if (distanceHorizontal > distanceVertical) { //始点から終点への距離が横の方が大きい
                        if (mTapEnded.x > mTapBegan.x) {
                            //右方向へのスワイプを検出
							Debug.Log("右にスワイプ");
                            FlickRightGesture (input);
                        } else {
                            //左方向へのスワイプを検出
							Debug.Log("左にスワイプ");
                            FlickLeftGesture (input);
                        }
                    } else {
                        if (mTapEnded.y < mTapBegan.y) {
                            //下方向へのスワイプを検出                          				
							Debug.Log("下にスワイプ");	
							FlickDownGesture (input);                    			
                        } else {
                            //上方向へのスワイプを検出                          				
							Debug.Log("上にスワイプ");	
							FlickUpGesture (input);		
                        }
                    }
				} else {
					//移動距離が足りない場合
					TouchEnded(input);			
				}               
			
			}
			}
			
			// Runs after every release, including ones with no active tap.
			resetTapPoint();
	  
        }				
		
		
		/// <summary>
		/// Moves all tap points to the last release position and ends the tap. isLongTap is left as
		/// it is, and OnClick does not reset it either.
		/// </summary>
		public void resetTapPoint(){
			
			distanceHorizontal = 0f;
			distanceVertical = 0f;
			mTapBegan = mTapEnded;      
			mTapEnded = mTapEnded;
			mTapLastFrame = mTapEnded;
			isStartTap = false;
			
			
		}
		






		/// <summary>
		/// This and the other virtual hooks below only log, so subclasses override them to react.
		/// </summary>
		public virtual void TouchBegan (Vector3 pPosition)
		{
				Debug.Log ("TouchBegan");
		}
	
		public virtual void TouchMoved (Vector3 pPosition)
		{
				Debug.Log ("TouchMoved");
		}
	
		public virtual void TouchEnded (Vector3 pPosition)
		{
				Debug.Log ("TouchEnded");
		}
		
		public virtual void LongTapGesture (Vector3 pPosition)
		{
				Debug.Log ("LongTapGesture");
		}
	



		public virtual void FlickLeftGesture (Vector3 pPosition)
		{
				Debug.Log("FlickLeftGesture");
		}

		public virtual void FlickRightGesture (Vector3 pPosition)
		{
				Debug.Log("FlickRightGesture");
		}

		public virtual void FlickUpGesture (Vector3 pPosition)
		{
				Debug.Log("FlickUpGesture");
		}

		public virtual void FlickDownGesture (Vector3 pPosition)
		{
				Debug.Log("FlickDownGesture");
		}
}
