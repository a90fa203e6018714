/*
 * Lets an animated object remove itself by calling destroySelf.
 */
using UnityEngine;

public class GirlsUnionAnimation : MonoBehaviour {
	public void destroySelf()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

}
