using UnityEngine;

public class LargeLoadingViewCtrl : MonoBehaviour
{
	public TextMesh _tips;

	public DataCtrl mDataCtrl;
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each click or tap replaces the tip text, building a new DataCtrl every time.
		if(Input.GetMouseButtonDown(0)){		
			setTips();
		}
	}

	private void setTips()
	{
		mDataCtrl = new DataCtrl();
		
		string tips = mDataCtrl.getTips ();
		 
		_tips.text = tips;
	}
}
