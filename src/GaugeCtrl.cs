/*
 * Saves the object's local scale at Awake so callers can read it back.
 */
using UnityEngine;

public class GaugeCtrl : MonoBehaviour
{
	//HPゲージの初期スケール
	private Vector3 defaultScale;

	void Awake()
	{
		defaultScale = transform.localScale;
	}

	public Vector3 getDefaultScale()
	{
		return defaultScale;
	}
}
