/*
 * Clears the rotation lock on cylCtrl when finishAnimation is called, so the next flick can go
 * through.
 */
using UnityEngine;

public class CylinderCtrl : MonoBehaviour
{
		public CylinderAnimationCtrl cylCtrl;

		void finishAnimation ()
		{
				cylCtrl.setIsRotating (false);
		}
}
