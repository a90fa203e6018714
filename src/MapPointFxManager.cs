/*
 * A component that only holds one GameObject reference, set in the Unity inspector, and runs no
 * logic.
 */
using UnityEngine;

public class MapPointFxManager : MonoBehaviour {
	public GameObject _MapPointFx;

	
}
