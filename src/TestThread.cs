using UnityEngine;

/// <summary>
/// Has only an empty Start; attaching it changes nothing.
/// </summary>
public class TestThread : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}
