/*
 * Bobs the object along one axis from the local position it had at start. While mMoveFlg is set,
 * PingPong over time gives a value from 0 to maxValue. That value times MOVE_VALUE is added in the
 * direction set by mDir. With the defaults the object moves up to 0.21 units from its base and
 * back.
 */
using UnityEngine;

public class FloatingAnimation : MonoBehaviour
{
		public enum DIRECTION
		{
				UP = 0,
				RIGHT = 1,
				DOWN = 2,
				LEFT = 3,
		}

		public Vector3 mDefaultPosition;
		public float value;
		public Vector3 mDefalutTransPosition;

		public GameObject arrowPref;
		public DIRECTION mDir;

		public float maxValue = 1f;

		public float CHANGE_SPEED = 2.2f;
		public float MOVE_VALUE = 0.21f;

		public bool mMoveFlg = true;

		void Start ()
		{
				mDefaultPosition = transform.localPosition;
				mDefalutTransPosition = transform.position;
		}

		// Update is called once per frame
		void Update ()
		{
				if (mMoveFlg) {
						value = Mathf.PingPong (Time.time * CHANGE_SPEED, maxValue);
						floatingPointFx ();
				}

				// If anything changes the world z, it is reset to the z captured at start. The
				// local base z is then refreshed so floatingPointFx keeps that depth and does not
				// undo it.
				if (mDefalutTransPosition.z != gameObject.transform.position.z) {
						transform.position = new Vector3 (
							gameObject.transform.position.x,
							gameObject.transform.position.y,
							mDefalutTransPosition.z);
						mDefaultPosition.z = transform.localPosition.z;
				}
		}

		void floatingPointFx ()
		{
				Vector3 newDefaultPos = mDefaultPosition;
				switch (mDir) {
				case DIRECTION.UP:
						newDefaultPos.y += value * MOVE_VALUE;
						break;
				case DIRECTION.RIGHT:
						newDefaultPos.x += value * MOVE_VALUE;
						break;
				case DIRECTION.DOWN:
						newDefaultPos.y -= value * MOVE_VALUE;
						break;
				case DIRECTION.LEFT:
						newDefaultPos.x -= value * MOVE_VALUE;
						break;
				default:
						break;
				}
				transform.localPosition = newDefaultPos;
		}
}
