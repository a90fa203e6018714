/*
 * Destroys its GameObject the number of seconds in time after it starts.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float time;
	
    private void SetTime(float pTime)
    {
        time = pTime;
    }

    // Use this for initialization
    void Start ()
    {
		Destroy(gameObject, time);
    }

}
