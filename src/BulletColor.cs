/*
 * Tints a bullet's sprite, and its trail if one is attached, with a Color, or passes a color index
 * to the Animator's "bulletColor" parameter.
 */
using UnityEngine;

public class BulletColor : MonoBehaviour
{
	public bool hasTrail;
	private TrailRenderer tr;

	public Animator mAnimator = null;
	
	public Color _COLOR = Color.black;
		
	public void setColor(Color pColor)
	{
		gameObject.GetComponent<SpriteRenderer>().color = pColor;
		if (HasTrail())
		{
			setTrailColor(pColor);
		}
	}
	
	public void setColor(int pColorNumber){
		if (mAnimator==null){
			mAnimator = gameObject.GetComponent<Animator>();	
		}
		mAnimator.SetInteger("bulletColor",pColorNumber);
	}
	
	private void setTrailColor(Color pColor)
	{
		tr.material.SetColor("_EmisColor", pColor);
	}
	
	private bool HasTrail()
	{
		// Fetches the TrailRenderer on every call and caches it in tr, which setTrailColor then
		// reads, so setTrailColor must only follow a true result.
		tr = GetComponent<TrailRenderer>();
		if(tr != null)
		{
			return true;
		}
		return false;
	}
}
