/*
 * Holds explosion, light and beam sprite arrays set in the inspector.
 */
using UnityEngine;

public class GachaAnimationScriptCtrl : MonoBehaviour {
	public Sprite[] ExproSprite;
	public Sprite[] LightSprite;
	public Sprite[] BeamSprite;
}
