using UnityEngine;

public class RendererShootingOrder : MonoBehaviour
{
	public TextMesh mText;
	public int sortingOrder;
	// Use this for initialization
	void Start ()
	{
		if (mText != null) {
			// Lets a TextMesh sort among sprites, which it cannot do from the inspector.
			mText.renderer.sortingOrder =sortingOrder;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
