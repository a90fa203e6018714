/*
 * Builds a horizontal bar from sprites under this object: setBar puts end caps from barSprite[0]
 * and barSprite[1] at the two given positions and fills the gap with middle segments from
 * barSprite[2], cloning one template object for every piece and destroying the template at the
 * end.
 */
using UnityEngine;

public class BarWindowCtr : MonoBehaviour
{
		public Sprite[] barSprite;

		private void setBar (Vector3[] position)
		{
				GameObject g = new GameObject ();
				g.AddComponent<SpriteRenderer> ();
				g.GetComponent<SpriteRenderer> ().sprite = barSprite [0];
				g.layer = this.gameObject.layer;
				GameObject left = Instantiate (g)as GameObject;
				left.transform.parent = this.transform;
				left.transform.localPosition = position [0];
				left.name = "Left";

				g.GetComponent<SpriteRenderer> ().sprite = barSprite [1];
				GameObject right = Instantiate (g) as GameObject;
				right.transform.parent = this.transform;
				right.transform.localPosition = position [1];
				right.name = "Right";
		
				g.GetComponent<SpriteRenderer> ().sprite = barSprite [2];
				// Segment count is the gap between the caps divided by 0.05, truncated, so caps at
				// x -4.2 and 4.2 give about 168 segments.
				int i = (int)((right.transform.localPosition.x - left.transform.localPosition.x) / 0.05f);
				// The scale is set only after the caps are cloned, so just the middle segments get
				// the x8 stretch.
				g.transform.localScale = new Vector3 (8, 1, 1);
				for (int j=0; j<i; j++) {	
						GameObject central = Instantiate (g) as GameObject;	
						central.transform.parent = this.transform;
						central.transform.localPosition = new Vector3 (position [0].x + j * 0.05f, position [0].y, position [0].z + 1f);
				}
				Destroy (g);
		}
	
}
