/*
 * Holds two inspector-assigned lists of sprite renderers, with no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestSpriteLocation : MonoBehaviour {
	
	public List<SpriteRenderer> _spriteRenderer = new List<SpriteRenderer>();
	public List<SpriteRenderer> _boySprites = new List<SpriteRenderer>();
	
}
