/*
 * Moves the object in a stepped zigzag in its local axes: it travels vertically until it is range
 * above or below startHeight, clamps there, then moves right two units before going back
 * vertically the other way. Starting downward with range 1, it swings between heights 0.5 and 2.5.
 */
using UnityEngine;

public class Dakou : MonoBehaviour
{
	float speed = 2.0f;
	float range = 1.0f;
	bool moveForward ;
	float startHeight ;
	float xPos ;
	Vector3 dir ;
	Vector3 storedDir;

	// Use this for initialization
	void Start ()
	{
		startHeight = 1.5f;
		xPos = transform.position.x;
		dir = Vector3.down;
	}
	
	void SetSpeed(float value)
	{
		speed = value;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Translate(dir * speed * Time.deltaTime);

		if (moveForward == false)
		{
			if ((transform.position.y - startHeight) >= range)
			{
				transform.position = new Vector3(transform.position.x, startHeight + range, transform.position.z);

				moveForward = true;
				dir = Vector3.down;
				storedDir = dir;
			}

			else if((transform.position.y - (startHeight)) <= -range)
			{
				transform.position = new Vector3(transform.position.x, startHeight - range, transform.position.z);

				moveForward = true;
				dir = Vector3.up;
				storedDir = dir;
			}
		}

		else
		{
			// During the sideways leg, dir is set each frame, while storedDir keeps the next
			// vertical direction, which is the reverse of the one just finished.
			dir = Vector3.right;

			if((transform.position.x - xPos) >= 2)
			{
				xPos = transform.position.x;
				moveForward = false;
				dir = storedDir;
			}
		}
	}
}
