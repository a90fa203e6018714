/*
 * Shows a facing sprite from horizontal input, and while the object is idle a coroutine alternates
 * two floating sprites every 0.4 s; the shared mIsMoving flag decides which one sets the sprite,
 * and frames needs at least four entries.
 */
using UnityEngine;
using System.Collections;

public class AnimationScript : MonoBehaviour {

	public Sprite[] frames; 
	private SpriteRenderer sr;
	bool mIsMoving = false;
	bool mFloatBool = false;
	// Use this for initialization
	void Start()
	{
		sr = GetComponent<SpriteRenderer>();
		StartCoroutine(Floating());

	}
	
	void Update()
	{
		Moving(Input.GetAxis("Horizontal"));
	}

	/// <summary>
	/// Frame 0 is for positive input and frame 1 for negative; at zero the facing sprite stays and
	/// floating resumes.
	/// </summary>
	private void Moving(float h){
		if (h > 0) {
			sr.sprite = frames [0];
			mIsMoving = true;
		} else if (h < 0) {
			sr.sprite = frames [1];
			mIsMoving  =true;
		} else {
			mIsMoving  =false;
		}
	}
	/// <summary>
	/// Floatings this instance.
	/// </summary>
	/// <returns>The floating.</returns>
	private IEnumerator Floating(){
		while (true) {
			if(mIsMoving){
				// While moving, the coroutine only waits one frame, so the floating pair does not
				// overwrite the facing sprite.
				yield return 1;
			}else{
			if (mFloatBool) {
					sr.sprite = frames [2];
				mFloatBool = false;
			} else {
					sr.sprite = frames [3];
				mFloatBool = true;
			}
			yield return new WaitForSeconds (0.4f);
			}
			}
	}
}
