/*
 * Passes trigger enter and stay events from a child collider up to its parent, which is resolved
 * once in Start; a parent without the Redirected methods ignores them.
 */
using UnityEngine;

public class ChildColliderTrigger : MonoBehaviour
{
	private GameObject parent;
	
	// Use this for initialization
	void Start () {
		parent = this.gameObject.transform.parent.gameObject;
	}
	
	void OnTriggerEnter(Collider collider)
	{
		parent.SendMessage("RedirectedOnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerStay(Collider collider)
	{
		parent.SendMessage("RedirectedOnTriggerStay", collider, SendMessageOptions.DontRequireReceiver);
	}
}
