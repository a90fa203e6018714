/*
 * Spins the object about one axis at speed degrees per second; X wins over Y, then Z.
 */
using UnityEngine;

public class rotating : MonoBehaviour {
    public bool isRotateX = false;
    public bool isRotateY = false;
    public bool isRotateZ = false;
    public float speed = -250f;
    private float defaultSpeed;
	
    // Use this for initialization
    void Start () {
        defaultSpeed = speed;
	}

    /// <summary>
    /// Scales the speed captured at Start, so calling with 2 and then 3 gives 3 times the original
    /// speed.
    /// </summary>
    public void changeSpeed(float pMultipleValue){
        speed = defaultSpeed * pMultipleValue;
    }
	
    // Update is called once per frame
	void Update () {
        
        if(isRotateX){
		    transform.Rotate(new Vector3 (Time.deltaTime * speed,0,0));
        }else if(isRotateY){
		    transform.Rotate(new Vector3 (0, Time.deltaTime * speed, 0));
        }else if(isRotateZ){
		    transform.Rotate(new Vector3 (0, 0, Time.deltaTime * speed));
        }
	}
}
