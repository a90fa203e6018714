using UnityEngine;

public class BulletSound : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// The object removes itself after three seconds, giving a one-shot sound time to play.
		Invoke("destroySelf",3.0f);
	}

	void destroySelf(){
		Destroy(this.gameObject);
	}
}
