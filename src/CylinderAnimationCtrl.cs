/*
 * Arranges three top-menu buttons and their labels around a rotating cylinder. One button sits in
 * the center slot, the next at bottom right and the third at bottom left. A flick moves the loop
 * index up or down modulo 3, then iTween moves every button and label to its new slot, the
 * matching Animator trigger fires and a sound plays. The isRotating flag blocks more flicks until
 * setIsRotating clears it, which CylinderCtrl does in finishAnimation. The BlinkAction arrows fade
 * out at each flick and fade back half a second later.
 */
using UnityEngine;

public class CylinderAnimationCtrl : MonoBehaviour
{
		public HomeMenuCtrl mHomeMenuCtrl;
		public GameObject CYLINDER_HOLE;
		public GameObject[] topBtns;
		public GameObject BtnMission;
		public GameObject BtnPresentBox;
		public GameObject BtnNews;
		public GameObject[] Labels;
		public GameObject LblMission;
		public GameObject LblPresentBox;
		public GameObject LblNews;
		public GameObject CYLINDER;
		public Animator mCylinderAnimator;
		public bool isRotating = false;
		private AudioCtrl _audioCtrl;
	
		/// <summary>
		/// Index of the button in the center slot, kept in 0..2. Only indices 0 to 2 get a slot in
		/// rotateAll. Labels is indexed with the same i as topBtns, so it must be at least as long.
		/// </summary>
		private int loop = 0;
		public GameObject _light;
		public BlinkAction[] _arrows;
		
		/// <summary>
		/// Label targets for the three slots. moveTo compares a target with centerLblPos by value
		/// to pick selection, so this vector must differ from the other two.
		/// </summary>
		Vector3 centerLblPos = new Vector3 (7f, 0f, -1f);
		Vector3 rightBottomLblPos = new Vector3 (7.3f, -2f, -1f);
		Vector3 leftBottomLblPos = new Vector3 (5f, -1.5f, 0f);

		Vector3 centerPos = new Vector3 (0.2f, 0.77f, -2f);
		Vector3 rightBottomPos = new Vector3 (4.36f, -2.30f, -1.5f);
		Vector3 leftBottomPos = new Vector3 (2.7f, -1.89f, -1f);
		Vector3 cylinderHolePos = new Vector3 (4.73f, 0f, 0f);
		Vector3 standartScale = new Vector3 (1f, 1f, 1f);

		float moveTime = 0.5f;

		/// <summary>
		/// easeTypeIn drives every slot move; easeTypeOut is used only by fadeInObject.
		/// </summary>
		public iTween.EaseType easeTypeIn = iTween.EaseType.easeOutBack;
		public iTween.EaseType easeTypeOut = iTween.EaseType.easeOutBack;
	
			
		void Start ()
		{
				mCylinderAnimator = CYLINDER.GetComponent<Animator> ();
				_audioCtrl = GameCtrl.GetInstance ()._Audio.GetComponent<AudioCtrl> ();
				// Delays the first layout by FADE_IN_MOVE_TIME seconds, so it comes after the home
				// menu fade-in.
				Invoke ("setTopBtns", mHomeMenuCtrl.FADE_IN_MOVE_TIME);
		}
	
		void setTopBtns ()
		{
				rotateAll ();
		}

		void actionFlickUp ()
		{
				// Flicks that arrive during a rotation are dropped; only setIsRotating resets the
				// flag.
				if (isRotating) {
						return;
				}
				isRotating = true;

				// Example: loop 2 flicked up becomes 3, which wraps to 0.
				loop++;
				if (loop >= 3) {
						loop = 0;
				}

				rotateAll ();
				mCylinderAnimator.SetTrigger ("FlickUp");

				checkAlphaFadeOut ();
				_audioCtrl.playSE (7, 1f);
		}

		void actionFlickDown ()
		{
				if (isRotating) {
						return;
				}
				isRotating = true;

				// Example: loop 0 flicked down becomes -1, which wraps to 2.
				loop--;
				if (loop < 0) {
						loop = 2;
				}
				rotateAll ();
				mCylinderAnimator.SetTrigger ("FlickDown");
				checkAlphaFadeOut ();
				_audioCtrl.playSE (8, 1f);
		}

		public void setIsRotating (bool flg = false)
		{
				isRotating = flg;
		}

		/// <summary>
		/// Sets _AlphaFadeOut on each arrow and fades it to alpha 0 in 0.1 s. It then schedules
		/// uncheckAlphaFadeOut 0.5 s later, which clears the flag and fades the arrows back to 1.
		/// </summary>
		void checkAlphaFadeOut ()
		{
				for (int i = 0; i < _arrows.Length; i++) {
						_arrows [i]._AlphaFadeOut = true;
						iTween.FadeTo (_arrows [i].gameObject, 0f, 0.1f);
						Invoke ("uncheckAlphaFadeOut", 0.5f);
				}
		}

		void uncheckAlphaFadeOut ()
		{
				for (int i = 0; i < _arrows.Length; i++) {
						_arrows [i]._AlphaFadeOut = false;
						iTween.FadeTo (_arrows [i].gameObject, 1f, 0.1f);
				}
		}

		/// <summary>
		/// An index's slot is its offset from loop modulo 3: offset 0 is center, 1 is bottom right,
		/// 2 is bottom left. Example: loop 1 puts button 1 in the center, 2 at right and 0 at left;
		/// loop 2 puts 2 in the center, 0 at right and 1 at left. Center and right labels fade in,
		/// the left one fades out, and every button gets setFade.
		/// </summary>
		void rotateAll ()
		{
				if (loop == 0) {
						for (int i = 0; i < topBtns.Length; i++) {
								if (i == loop) {
										setCenter (topBtns [i]);
										moveTo (Labels [i], centerLblPos);
										fadeIn (Labels [i]);
								} else if (i == loop + 1) {
										setRight (topBtns [i]);
										moveTo (Labels [i], rightBottomLblPos);
										fadeIn (Labels [i]);
								} else if (i == loop + 2) {
										setLeft (topBtns [i]);
										moveTo (Labels [i], leftBottomLblPos);
										fadeOut (Labels [i]);
								}
								setFade (topBtns [i]);
						}
				} else if (loop == 1) {
						for (int i = 0; i < topBtns.Length; i++) {
								if (i == loop) {
										setCenter (topBtns [i]);
										moveTo (Labels [i], centerLblPos);
										fadeIn (Labels [i]);
								} else if (i == loop + 1) {
										setRight (topBtns [i]);
										moveTo (Labels [i], rightBottomLblPos);
										fadeIn (Labels [i]);
								} else if (i == loop - 1) {
										setLeft (topBtns [i]);
										moveTo (Labels [i], leftBottomLblPos);
										fadeOut (Labels [i]);
								}
								setFade (topBtns [i]);
						}
				} else if (loop == 2) {
						for (int i = 0; i < topBtns.Length; i++) {
								if (i == loop) {
										setCenter (topBtns [i]);
										moveTo (Labels [i], centerLblPos);
										fadeIn (Labels [i]);
								} else if (i == loop - 2) {
										setRight (topBtns [i]);
										moveTo (Labels [i], rightBottomLblPos);
										fadeIn (Labels [i]);
								} else if (i == loop - 1) {
										setLeft (topBtns [i]);
										moveTo (Labels [i], leftBottomLblPos);
										fadeOut (Labels [i]);
								}
								setFade (topBtns [i]);
						}
				}
		}

		void setCenter (GameObject pObj)
		{
				iTween.MoveTo (pObj, iTween.Hash ("position", centerPos, "time", moveTime, "easetype", easeTypeIn));
				setSelected (pObj);
		}

		void setRight (GameObject pObj)
		{
				iTween.MoveTo (pObj, iTween.Hash ("position", rightBottomPos, "time", moveTime, "easetype", easeTypeIn));
				setUnselected (pObj);
		}

		void setLeft (GameObject pObj)
		{
				iTween.MoveTo (pObj, iTween.Hash ("position", leftBottomPos, "time", moveTime, "easetype", easeTypeIn));
				setUnselected (pObj);
		}

		/// <summary>
		/// Makes the button sprite fully opaque, then flashes its child named like _light by fading
		/// it up from alpha 0 over 0.1 s. FindChild expects such a child on each button.
		/// </summary>
		void setFade (GameObject pObj)
		{
				Color cor = pObj.GetComponent<SpriteRenderer> ().color;
				cor.a = 1f;
				pObj.GetComponent<SpriteRenderer> ().color = cor;
				iTween.FadeFrom (pObj.transform.FindChild (_light.name).gameObject, 0f, 0.1f);
		}

		/// <summary>
		/// Selection follows the target: the center label position selects the label, and any other
		/// target unselects it before the move starts.
		/// </summary>
		void moveTo (GameObject pObj, Vector3 pPosition)
		{
				if (pPosition == centerLblPos) {
						pObj.GetComponent<SelectedCtrl>().select ();
				} else {
						pObj.GetComponent<SelectedCtrl>().unselect ();
				}
				iTween.MoveTo (pObj, iTween.Hash ("position", pPosition, "time", moveTime, "easetype", easeTypeIn));
		}
	
		void fadeOut (GameObject pObj)
		{
				iTween.FadeTo (pObj, 0f, moveTime);
		}
	
		void fadeIn (GameObject pObj)
		{
				iTween.FadeTo (pObj, 1f, moveTime);
		}

		void setSelected (GameObject pObj)
		{
				pObj.GetComponent<SelectedCtrl>().select ();
		}
	
		void setUnselected (GameObject pObj)
		{
				pObj.GetComponent<SelectedCtrl>().unselect ();
		}
	
		/// <summary>
		/// Shrinks the object to zero scale while it moves onto CYLINDER_HOLE; fadeInObject
		/// reverses this by moving it to the center slot at scale 1.
		/// </summary>
		void fadeOutObject (GameObject pObj)
		{
				iTween.MoveTo (pObj, iTween.Hash ("position", CYLINDER_HOLE.transform.position, "time", moveTime, "easetype", easeTypeIn));
				iTween.ScaleTo (pObj, iTween.Hash ("scale", Vector3.zero, "time", moveTime, "easetype", easeTypeIn));
		}
	
		void fadeInObject (GameObject pObj)
		{
				iTween.MoveTo (pObj, iTween.Hash ("position", centerPos, "time", moveTime, "easetype", easeTypeOut));
				iTween.ScaleTo (pObj, iTween.Hash ("scale", new Vector3 (1f, 1f, 1f), "time", moveTime, "easetype", easeTypeOut));
		}
}
