/*
 * Scrolls two background objects right at mSpeed units per second. Each time the trailing one
 * reaches the slot where A started, the leading one jumps back to the slot where B started, so the
 * pair loops without end.
 */
using UnityEngine;

public class BackgroundMoving : MonoBehaviour {

	public GameObject _BACKGROUND_A;
	public GameObject _BACKGROUND_B;

	private GameObject[] backgrounds;
	
	private Vector3 LeftPosition;
	private Vector3 RightPosition;
	
	private bool AisOnTheRight = true;
	private float mSpeed = 5.0f;
	// Use this for initialization
	void Start () {
		backgrounds = new[] { _BACKGROUND_A, _BACKGROUND_B };
		
		// A's starting position becomes the right slot and B's the left slot.
		RightPosition = _BACKGROUND_A.transform.position;
		LeftPosition = _BACKGROUND_B.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		foreach(var target in backgrounds)
			target.transform.Translate(Vector3.right * mSpeed * Time.deltaTime);
			
		// AisOnTheRight says which object leads; the trailing one is tested, because the leader is
		// already past the right slot when this fires.
		if(AisOnTheRight){
			if(_BACKGROUND_B.transform.position.x >= RightPosition.x){
				change();
			}
		}else{
			if(_BACKGROUND_A.transform.position.x >= RightPosition.x){
				change();
			}
		}
	}
	
	void change(){
		if(AisOnTheRight){
			
			_BACKGROUND_A.transform.position = LeftPosition;
			AisOnTheRight = false;
		}else{
			_BACKGROUND_B.transform.position = LeftPosition;
			AisOnTheRight = true;
		}
	}
}
