/*
 * Scrolls two background layers in opposite directions without end. Start builds three copies of
 * each sprite, 21 units apart, under the matching parent. Update slides each parent at mBgSpeed
 * units per second and puts it back at x 0 once it has moved one spacing, so the strip looks
 * continuous.
 */
using UnityEngine;

public class ResultAnimation : MonoBehaviour
{
		public GameObject bg_speed_01_empty;
		public GameObject bg_speed_02_empty;

		public Sprite bg_speed_01;
		public Sprite bg_speed_02;
		GameObject[] bg_speed_01_array;
		GameObject[] bg_speed_02_array;

		float mBgSpeed = 20f;

		void Start ()
		{
				bg_speed_01_array = new GameObject[3];
				for (int i = 0; i < bg_speed_01_array.Length; i++) {
						GameObject _object = new GameObject (bg_speed_01.name);
						SpriteRenderer _sprite = _object.AddComponent<SpriteRenderer> ();
						_sprite.sprite = bg_speed_01;
		
						// Copies sit at x 0, 21 and 42. This spacing equals the wrap distance in
						// Update, so after a reset each copy lands where its neighbour was.
						_object.transform.position = new Vector3 (21 * i, 0, 0);
						_object.transform.parent = bg_speed_01_empty.transform;
						bg_speed_01_array [i] = _object;
				}

				bg_speed_02_array = new GameObject[3];
				for (int i = 0; i < bg_speed_02_array.Length; i++) {
						GameObject _object = new GameObject (bg_speed_02.name);
						SpriteRenderer _sprite = _object.AddComponent<SpriteRenderer> ();
						_sprite.sprite = bg_speed_02;
			
						// This layer's copies sit at 0, -21 and -42, because its parent moves
						// right.
						_object.transform.position = new Vector3 (-21 * i, 0, 0);
						_object.transform.parent = bg_speed_02_empty.transform;
						bg_speed_02_array [i] = _object;
				}
		}

		void Update ()
		{
				bg_speed_01_empty.transform.position += new Vector3 (-Time.deltaTime * mBgSpeed, 0, 0);
				bg_speed_02_empty.transform.position += new Vector3 (Time.deltaTime * mBgSpeed, 0, 0);
		
				// Example: at 20 units per second a parent covers 21 units in 1.05 s and then
				// jumps back. Any overshoot is dropped, and y and z go back to 0 too.
				if (bg_speed_01_empty.transform.position.x <= -21f) {
						bg_speed_01_empty.transform.position = new Vector3 (0, 0, 0);
				} 
				if (bg_speed_02_empty.transform.position.x >= 21f) {
						bg_speed_02_empty.transform.position = new Vector3 (0, 0, 0);
				} 
		}
}
