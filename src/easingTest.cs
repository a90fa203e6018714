/*
 * Moves the object along x from mouse drags and arrow keys. While the button is held, the
 * pointer's vertical movement per frame times adjVal sets axisValue. The arrow keys ramp it toward
 * ±1, and it decays to 0 with no key held. Space starts a coroutine that logs once and blocks
 * further shots for 3 s.
 */
using UnityEngine;
using System.Collections;

public class easingTest : MonoBehaviour
{
	public float value = 10;
	private float second = 0.1f;
	
	private float axisValue;
	private bool shooting;

	private Vector3 nowPosition;
	private Vector3 lastPosition;
	private float yDist;

	public float adjVal;

	private Camera camera;

	// Use this for initialization
	void Start ()
	{
		camera = GameObject.FindWithTag ("MainCamera").camera;
	}

	IEnumerator Shoot()
	{
		while(shooting)
		{
			Debug.Log ("SHOOT!");
			yield return new WaitForSeconds(3.0f);
			shooting = false;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			lastPosition = Input.mousePosition;
		}

		if (Input.GetMouseButton(0))
		{
			Vector3 nowPosition = Input.mousePosition;
			yDist = nowPosition.y - lastPosition.y;
			
			Debug.Log ("NowPos:" + nowPosition);
			Debug.Log ("LastPos:" + lastPosition);
			Debug.Log ("yDist:" + yDist);
		
			lastPosition = nowPosition;

			// Only the key branches clamp to ±1, so a drag can set larger values: yDist 20 with
			// adjVal 0.1 gives 2.
			axisValue = yDist * adjVal;
		}

		if(Input.GetKey("space") && shooting == false)
		{
			shooting = true;
			StartCoroutine("Shoot");
		}
		
		if (Input.GetKey("right"))
		{
			axisValue += Time.deltaTime;

			if (axisValue <= 0) 
			{
				axisValue += Time.deltaTime;
			}

			if (axisValue >= 1) 
			{
				axisValue = 1;
			}
		}
		else if (Input.GetKey("left"))
		{
			axisValue -= Time.deltaTime;
			
			if (axisValue > 0) 
			{
				axisValue -= Time.deltaTime;
			}

			if (axisValue <= -1)
			{
				axisValue = -1;
			}
		}
		else
		if (axisValue > 0)
		{
			axisValue -= Time.deltaTime;

			if (axisValue <= 0) 
			{
				axisValue = 0;
			}
		}
		else if (axisValue < 0)
		{
			axisValue += Time.deltaTime;

			if (axisValue >= 0) 
			{
				axisValue = 0;
			}
		}

		transform.Translate(new Vector3 (axisValue * value * Time.deltaTime, 0, 0));
	}
}
