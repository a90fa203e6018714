/*
 * Holds the name text, description text and sprite that GirlsUnionMaterialSelectionCtrl fills when
 * an item is long-tapped.
 */
using UnityEngine;

public class ItemDetailCtrl : MonoBehaviour {
	public TextMesh mName;
	public TextMesh mDescription;
	public SpriteRenderer mSprite;

}
