using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drags the map with one pointer and, when released, eases it to the nearest of nine rest points.
/// </summary>
public class MapMove : MonoBehaviour {
	
	/// <summary>
	/// Half the pan range on each axis; narrow screens cut the width to 1.5.
	/// </summary>
	public float MARGIN_WIDTH = 5f;
	public float MARGIN_HEIGHT = 5f;
	Vector3 offset;
	Vector3 startPosition;
	
	public Vector3 DEFAULT_POS;
	public Vector3 CHANGED_POS;

	// Narrow screen or not
    bool isNarrowScreen;	
   
	//Center area
	Vector3 PLOT_CENTER_TOP;
	Vector3 PLOT_CENTER;
	Vector3 PLOT_CENTER_BOTTOM;
	//Right area
	Vector3 PLOT_RIGHT_TOP;
	Vector3 PLOT_RIGHT_MIDDLE;
	Vector3 PLOT_RIGHT_BOTTOM;
	//Left area
	Vector3 PLOT_LEFT_TOP;
	Vector3 PLOT_LEFT_MIDDLE;
	Vector3 PLOT_LEFT_BOTTOM;
	
	float timer = 0f;
	float longTapTime = 1f;
	
	/// <summary>
	/// Time passed to iTween.MoveUpdate for each easing step toward the rest point.
	/// </summary>
	public float gridTime = 2f;
	
	public bool isMapMoving = false;
	
	
	public MapScene _mapScene;
	public List<GameObject> mapIconList;
	
	// Use this for initialization
	void Start () {
		
		if (_mapScene == null) {
            _mapScene = GameObject.Find("MapScene").GetComponent<MapScene>();
		}
		DEFAULT_POS = transform.position;
		CHANGED_POS = this.transform.position;
		// Rest points are built from the margins as they are at this moment, so changing a margin
		// later leaves them stale.
		setUpPlotPositions();
		
		// Nothing shown ever sets isNarrowScreen, and the rest points are already built before
		// this change.
		if(isNarrowScreen) {
			MARGIN_WIDTH = 1.5f;
		}
	}
	
	void setUpPlotPositions ()
	{
		// Rest points are absolute world positions around the origin, e.g. margins of 5 give
		// (-5,5) up to (5,-5).
		PLOT_CENTER_TOP     = new Vector3( 0,            MARGIN_HEIGHT, 0);
		PLOT_CENTER         = new Vector3( 0,            0,             0);
		PLOT_CENTER_BOTTOM  = new Vector3( 0,            -MARGIN_HEIGHT,0);
		PLOT_RIGHT_TOP      = new Vector3( MARGIN_WIDTH, MARGIN_HEIGHT, 0);
		PLOT_RIGHT_MIDDLE   = new Vector3( MARGIN_WIDTH, 0,             0);
		PLOT_RIGHT_BOTTOM   = new Vector3( MARGIN_WIDTH, -MARGIN_HEIGHT, 0);
		PLOT_LEFT_TOP       = new Vector3(-MARGIN_WIDTH, MARGIN_HEIGHT, 0);
		PLOT_LEFT_MIDDLE    = new Vector3(-MARGIN_WIDTH, 0,             0);
		PLOT_LEFT_BOTTOM    = new Vector3(-MARGIN_WIDTH, -MARGIN_HEIGHT,0);
	}

	void Update () {
		if(_mapScene.selectionState == MapScene.SELECTION_STATE.MAP) {
			moveMap();
		}
	}
	
	/** moveMap
	 * 
	 * The events handler for the panning map. Algorithm:
	 * 
	 * 1. Get input for 1st tap/mouse click. 
	 * 2. Pan the map to the touched position while checking map boundaries.
	 * 3. Stops panning once its clicked again. 
	 * 4. Checks map boundaries if the map position is within aka ilegal no pan zone
	 */
	private void moveMap() {
		if(Input.GetMouseButtonDown(0)) {
			Vector3 pos = Input.mousePosition;
			// ScreenToWorldPoint needs a depth; 10 units in front of the camera is used for every
			// pointer sample, so the offset stays consistent.
			pos.z = 10f;
			// Stores map-minus-pointer so the map keeps its grab point instead of jumping under
			// the finger.
			startPosition = transform.position - (Camera.main.ScreenToWorldPoint(pos));
		}
		else if(Input.GetMouseButton(0)) {
			Vector3 pos = Input.mousePosition;
			pos.z = 10f;
			move(Camera.main.ScreenToWorldPoint(pos));
			// Clamping runs every drag frame, so the map never leaves the margins while held.
			fix();
			
			timer += Time.deltaTime;
			// Holding for over one second raises isMapMoving and restarts the count.
			if(timer > longTapTime) {
				isMapMoving = true;
				timer = 0f;
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			Vector3 pos = Input.mousePosition;
			pos.z = 10f;
			
			CHANGED_POS = this.transform.position;
		}
		else {
			if(isMapMoving) {
				isMapMoving = false;
				timer = 0f;
			}
			// Runs every idle frame; MoveUpdate moves a step toward the target each call rather
			// than starting a new tween.
			autoMoveFix();
		}
	}
	/** End of moveMap()*/
	
	private void autoMoveFix()
	{
		Vector3 target;
		float minDistance;
		
		// Ties keep the earlier point, so the order of these checks decides between equal
		// distances.
		minDistance = Vector3.Distance(this.transform.position, PLOT_CENTER_TOP);
		target = PLOT_CENTER_TOP;
		
		if(minDistance > Vector3.Distance(this.transform.position, PLOT_RIGHT_TOP))	{
			minDistance = Vector3.Distance(this.transform.position, PLOT_RIGHT_TOP);
			target = PLOT_RIGHT_TOP;
		}
		if(minDistance > Vector3.Distance(this.transform.position, PLOT_LEFT_TOP))	{
			minDistance = Vector3.Distance(this.transform.position, PLOT_LEFT_TOP);
			target = PLOT_LEFT_TOP;
		}
		if(minDistance > Vector3.Distance(this.transform.position, PLOT_RIGHT_MIDDLE))	{
			minDistance = Vector3.Distance(this.transform.position, PLOT_RIGHT_MIDDLE);
			target = PLOT_RIGHT_MIDDLE;
		}
		if(minDistance > Vector3.Distance(this.transform.position, PLOT_CENTER))	{
			minDistance = Vector3.Distance(this.transform.position, PLOT_CENTER);
			target = PLOT_CENTER;
		}
		if(minDistance > Vector3.Distance(this.transform.position, PLOT_LEFT_MIDDLE))	{
			minDistance = Vector3.Distance(this.transform.position, PLOT_LEFT_MIDDLE);
			target = PLOT_LEFT_MIDDLE;
		}
		if(minDistance > Vector3.Distance(this.transform.position, PLOT_RIGHT_BOTTOM))	{
			minDistance = Vector3.Distance(this.transform.position, PLOT_RIGHT_BOTTOM);
			target = PLOT_RIGHT_BOTTOM;
		}
		if(minDistance > Vector3.Distance(this.transform.position, PLOT_CENTER_BOTTOM))	{
			minDistance = Vector3.Distance(this.transform.position, PLOT_CENTER_BOTTOM);
			target = PLOT_CENTER_BOTTOM;
		}
		if(minDistance > Vector3.Distance(this.transform.position, PLOT_LEFT_BOTTOM))	{
			minDistance = Vector3.Distance(this.transform.position, PLOT_LEFT_BOTTOM);
			target = PLOT_LEFT_BOTTOM;
		}
		
		iTween.MoveUpdate(this.gameObject, target, gridTime);
	}
	
	/**
	 *  move
	 *  @param newPosition this map's new x-y position in the screen. 
	 * 
	 * It sets the new x-y location of the map. In addition, offset the panning motion
	 * by startPosition. This is so the map does not shoot off the finger.
	 * 
	 * As an example of offset, let's say 0,0 is at the middle of the screen. If the 
	 * user clicks on the left corner of the screen, we don't want the map to
	 * just shoot off to the center. Instead, the map stays where it is and drags it 
	 * by the difference between the map location (0,0) and mouse cursor location (-3,-2).
	*/
	private void move(Vector3 pPosition) {
		this.transform.position = pPosition + startPosition;
	}
	/** End of move(Vector3)*/

	/** fix 
	 * 
	 * It ensures the map is in the allowed portions.
	 */
	private void fix() {
		// The limit is measured from DEFAULT_POS but the clamped value is absolute, which only
		// agree while the start position is the origin.
		Vector3 diff = transform.position - DEFAULT_POS;			// Mathematically calculate the difference between the map and left corner of screen.
		Vector3 setToPos = transform.position;						// current position of the map.

		// If the map is too left...
		if(diff.x < -MARGIN_WIDTH) {									 
			setToPos.x = -MARGIN_WIDTH;							 // Make sure the left side of the map starts at the edge of the screen.
		}
		// else if the map is too right...
		else if(diff.x > MARGIN_WIDTH) {
			setToPos.x = MARGIN_WIDTH;
		}
		
		// If the map is too top...
		if(diff.y < -MARGIN_HEIGHT) {
			// y is clamped to the same limits, e.g. with a margin of 5 a drag to y=7 is set back
			// to 5.
			setToPos.y = -MARGIN_HEIGHT;
		}
		// else if the map is too bottom...
		else if(diff.y > MARGIN_HEIGHT) {
			setToPos.y = MARGIN_HEIGHT;
		}
		
		transform.position = setToPos;
	
	}/*END void fix(): public*/
}
