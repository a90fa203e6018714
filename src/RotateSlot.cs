/*
 * Spins eight anchor objects around the origin with the arrow keys and keeps each assigned girl at
 * its anchor's x and y with z fixed at -5. axisValue ramps toward ±1 while a key is held, at
 * double rate when the key is against the current sign, and eases back to 0 otherwise. Rotate
 * turns the anchors by 180 * axisValue degrees per second about the (1,0,1) axis.
 */
using UnityEngine;

public class RotateSlot : MonoBehaviour {

	public GameObject slotMngObj;
	
	private float axisValue;
	private bool isRotatingPushed;

	public GameObject[] empties = new GameObject[8];
	public GameObject[] girls = new GameObject[8];
	public float radius = 3.0f;
	private float angle = 180f;

	// Use this for initialization
	void Start () {
		SetFirstPosition();
	}
	
	// Update is called once per frame
	void Update (){

		if (Input.GetKey("right"))
		{
			GetAxisRight();
		}
		else if (Input.GetKey("left"))
		{
			GetAxisLeft();
		}
		else
		{
			isRotatingPushed = false;
			axisValue = Mathf.MoveTowards(axisValue, 0f, Time.deltaTime);
		}

		Rotate(axisValue);

		SetGirls();
	}

	private void GetAxisRight()
	{
		isRotatingPushed = true;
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
	
	private void GetAxisLeft()
	{
		isRotatingPushed = true;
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

	private void SetFirstPosition()
	{
		// sqr2 is radius times cos 45°, so radius 3 gives about 2.12 for the diagonal slots.
		float sqr2 = radius / Mathf.Sqrt (2);
		Vector3[] poses = new Vector3[8];

		// 設定位置は真上を0度として、時計回りに45度ずつ移動
		poses[0] = new Vector3(0f, radius, 0f);
		poses[1] = new Vector3(sqr2, sqr2, 0f);
		poses[2] = new Vector3(radius, 0f, 0f);
		poses[3] = new Vector3(sqr2, - sqr2, 0f);
		poses[4] = new Vector3(0f, - radius, 0f);
		poses[5] = new Vector3(- sqr2, - sqr2, 0f);
		poses[6] = new Vector3(- radius, 0f, 0f);
		poses[7] = new Vector3(- sqr2, sqr2, 0f);

		// poses holds eight points, so empties can have at most eight entries.
		for (int i = 0; i < empties.Length; i++) 
		{
			empties[i].transform.position = poses[i];
		}

		// 見下ろし画面で説明しやすいように45度回転した状態からスタートする
		slotMngObj.transform.Rotate(new Vector3(0f, 45f, 0f));
	}

	private void Rotate(float h)
	{
		float speed = angle * h;
		
		foreach(GameObject em in empties) {
			em.transform.RotateAround (Vector3.zero, new Vector3(1f,0f,1f), -speed * Time.deltaTime);
		}
	}

	private void SetGirls()
	{
		for (int i = 0; i < empties.Length; i++) 
		{
			//もし何もいなければ計算しない
			if (girls[i] == null) 
			{
				continue;
			}

			Transform t = empties[i].transform;
			// girls is indexed by the same i as empties, so it needs at least as many entries.
			girls[i].transform.position = new Vector3(t.position.x, t.position.y, -5f);
		}
	}
}
