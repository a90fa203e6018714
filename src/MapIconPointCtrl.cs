using UnityEngine;

/// <summary>
/// The controller of the map node object.
/// </summary>
public class MapIconPointCtrl : MonoBehaviour
{
    /// <summary>
    /// Status of this object. Available, vs.
    /// </summary>
    public enum MAP_STATUS
    {
        /// <summary>
        /// AVAILABLE shows the bouncing arrow only; NEXT shows arrow and spinning ring; CLEARED
        /// hides both.
        /// </summary>
        AVAILABLE,
        NEXT,
        CLEARED,
    };	
    public  MAP_STATUS	status;
    public MapScene _mapScene;			///<Instance of MapScene component.

	public GameObject _PointArrow;		///<The arrow/checkmark/? to bounce off the map node.
	public GameObject _PointCircle;		///<The show-point indicator. Donut shape asset and spin it.
	
	/// <summary>
	/// Falls back to the scene object named "MapScene"; throws if it is absent, and nothing shown
	/// calls this method.
	/// </summary>
	void init()
	{
		if (_mapScene == null) {
       	 	_mapScene = GameObject.Find("MapScene").GetComponent<MapScene>();
		}			
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
	   // Activate rotation of icon animation
	   int point_circle_childcount = _PointCircle.transform.childCount;
	   
	   // Children without a rotating component are skipped here, unlike the NEXT branch of
	   // setStatusAnimation.
	   for (int i = 0; i < _PointCircle.transform.childCount; ++i)
	   {
	         GameObject child = _PointCircle.transform.GetChild(i).gameObject;
	         if (child.GetComponent<rotating>() != null)
	            child.GetComponent<rotating>().isRotateZ = true;
	   }
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{				
		// If the map scene is null 
		if (_mapScene == null){
			return;
		}
			

		if(_mapScene.selectionState == MapScene.SELECTION_STATE.MAP) {
	   	} 
	}

    /// <summary>
    /// This updates the status of the map node with the parameters.
    /// </summary>
    /// <param name='status'>
    /// Status.
    /// </param>
	public void setStatusAnimation(MAP_STATUS status) {
		// An unlisted status leaves both indicators as they were.
		switch(status){
			// This map node is available
			case MAP_STATUS.AVAILABLE:
				_PointArrow.SetActive(true);
				// Throws if the arrow has no FloatingAnimation component.
				_PointArrow.GetComponent<FloatingAnimation>().enabled = true;
				_PointCircle.SetActive(false);
				break;
			// This map node already played
			case MAP_STATUS.CLEARED:
				_PointArrow.SetActive(false);
				_PointArrow.GetComponent<FloatingAnimation>().enabled = false;
				_PointCircle.SetActive(false);
				break;
			// This map node is next in line.
			case MAP_STATUS.NEXT:
				_PointCircle.SetActive(true);

				// Activate rotation of icon animation
		 		int point_circle_childcount = _PointCircle.transform.childCount;
		 		
		 		// Every child of the ring must carry a rotating component, or this throws.
		 		for (int i = 0; i < point_circle_childcount; ++i)
		 		{
		       		Transform child = _PointCircle.transform.GetChild(i);
		       		child.GetComponent<rotating>().isRotateZ = true;
		 		}
		 


              	_PointArrow.SetActive(true);
			 	_PointArrow.GetComponent<FloatingAnimation>().enabled = true;
				break;
		}
	}	
}
