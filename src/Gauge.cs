/*
 * Each frame eases the x scale of the child "Gauge_controller" toward gaugeNow / gaugeMax over one
 * second, so 30 of 120 gives 0.25. Start fills the gauge to gaugeMax and tints "Gauge_bar"
 * magenta.
 */
using UnityEngine;

public class Gauge : MonoBehaviour
{
	private float gaugeMax;
	private float gaugeNow;
	private Transform t;

	// Use this for initialization
	void Start ()
	{
		gaugeNow = gaugeMax;

		t = transform.FindChild ("Gauge_controller");
		SetColor ();
	}

	void SetColor()
	{
		t.FindChild ("Gauge_bar").gameObject.renderer.material.color = Color.magenta;
	}

	// Update is called once per frame
	void Update ()
	{
		Scale ();
	}

	void UpdateValue(float value)
	{
		gaugeNow = value;
	}

	void SetMax(float value)
	{
		gaugeMax = value;
	}

	void Scale()
	{
		iTween.ScaleUpdate(t.gameObject, iTween.Hash("x", gaugeNow / gaugeMax, "time", 1.0F, "easetype", "easeInOutQuad"));
	}
}
