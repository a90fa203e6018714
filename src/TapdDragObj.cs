/*
 * Makes an object follow the mouse while the left button is held. When the button is released, it
 * sends "drop" plus its own name to CallObj and to whatever a raycast hits under the pointer, then
 * destroys itself. Entering a trigger sends "hitObj" plus its name to CallObj.
 */
using UnityEngine;

public class TapdDragObj : MonoBehaviour {

	public GameObject obj;
	public GameObject CallObj;

	public Vector3 distance = new Vector3(1,1,0);


	public GameObject hitObj;

	public bool objHitFlg;

	void Update()
	{
		// This also runs on the first frame if the button is not already held. Destroy takes
		// effect at the end of the frame, so the position update below still runs.
		if (!Input.GetMouseButton(0))
		{
			//オブジェクトをドロップ

			if(CallObj != null){
				// Example: an object named "Item" sends "dropItem". DontRequireReceiver lets
				// targets without that method ignore the message.
				CallObj.SendMessage("drop"+gameObject.name, gameObject, SendMessageOptions.DontRequireReceiver);
				
			}

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				Debug.Log(hit.transform.name);
				hit.transform.SendMessage("drop"+gameObject.name, gameObject, SendMessageOptions.DontRequireReceiver);
			}

			Destroy(gameObject);


		}
		
		// Converting to screen space supplies the object's depth as z, so the conversion back to
		// world space keeps the same distance from the camera.
		transform.position = Camera.main.WorldToScreenPoint(transform.position);
		transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z));
		
		// Shifts the object away from the pointer, by (1, 1, 0) by default.
		transform.position += distance;

		
	}
	
	void OnTriggerEnter(Collider other) {
		hitObj = other.gameObject;
		objHitFlg = true;

		if(CallObj != null){

			CallObj.SendMessage("hitObj"+gameObject.name, other.gameObject, SendMessageOptions.DontRequireReceiver);
		}

	}
	

}
