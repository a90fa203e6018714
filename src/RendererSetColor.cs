/*
 * Caches the Renderer in Awake, then changes only the alpha of its material colour, keeping RGB.
 */
using UnityEngine;

public class RendererSetColor : MonoBehaviour {

	Renderer mRenderer;

	void Awake () {
		mRenderer = GetComponent<Renderer>();
	}
	
	void setRendererAlpha (float alpha) {
		
		Color dummy = mRenderer.material.color;
		dummy.a = alpha;
		
		mRenderer.material.color = dummy;
	}
	
}
