/*
 * Keeps an object alive across scene loads; when iosPushCallBack runs, it records a push log
 * through the BGApi_app_log singleton.
 */
using UnityEngine;

public class iOSPushCtrl : MonoBehaviour {
	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void iosPushCallBack(string message)
	{
		SingletonMonoBehaviour<BGApi_app_log>.Instance.setPushLog(null);
		Debug.Log("pushTap");

	}
}
