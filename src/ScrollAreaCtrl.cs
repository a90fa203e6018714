/*
 * Fades the start and end arrows of a scroll area in or out according to how far scrollObject has
 * moved from its starting position along one axis. Each frame check measures the offset, and
 * showAndHideArrows starts a fade only when an arrow's visibility flag changes.
 */
using UnityEngine;

public class ScrollAreaCtrl : MonoBehaviour {
	public BtnScrollCtrl btnScrollCtrl;
	public GameObject scrollObject;
	public GameObject StartArrow;
	public GameObject EndArrow;

	public  bool isVertical;

	private Vector3 defaultPosition;

	/// <summary>
	/// Both flags start true, so the first frame fades out whichever arrow the starting position
	/// calls for.
	/// </summary>
	private bool isShowStartArrow = true;
	private bool isShowEndArrow = true;
	private float fadeTime = 0.1f;
	// Use this for initialization
	void Start () {
		defaultPosition = scrollObject.transform.position;



	}
	
	// Update is called once per frame
	void Update () {
		if (StartArrow != null && EndArrow != null) {
			check();
		}

	}

	void check(){
		float sabun =0;
		if (isVertical) {
			sabun = scrollObject.transform.position.y - defaultPosition.y;
		} else {
			sabun = scrollObject.transform.position.x - defaultPosition.x;
		}

		showAndHideArrows (sabun);


	}

	void showAndHideArrows(float sabun){
		// e.g. an offset of 0 or below hides the start arrow, and an offset of
		// btnScrollCtrl.mMaxRange or more hides the end arrow.
		if (sabun <= 0) {
			if (isShowStartArrow) {
				isShowStartArrow = false;
				hide (StartArrow);
			}
		} else {
			if (!isShowStartArrow) {
				isShowStartArrow = true;
				show (StartArrow);
			}
		}

		if (sabun >= btnScrollCtrl.mMaxRange) {
			if (isShowEndArrow) {
				isShowEndArrow = false;
				hide (EndArrow);
			}
		} else {
			if (!isShowEndArrow) {
				isShowEndArrow = true;
				show (EndArrow);
			}
		}

	}
	
	public void show(GameObject pObj){
		iTween.FadeTo (pObj, 1, fadeTime);
	}
	public void hide(GameObject pObj){

		iTween.FadeTo (pObj, 0, fadeTime);
	}


	

}
