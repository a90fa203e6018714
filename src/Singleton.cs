using UnityEngine;

/// <summary>
/// Lazy singleton base: GetInstance finds the component in the scene, or creates a persistent
/// GameObject named after T that holds it. DLManager derives from it, so DLManager.GetInstance()
/// and Singleton&lt;DLManager&gt;.GetInstance() are the same call.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T GetInstance()
	{
		if (instance == null) {
			instance = (T)FindObjectOfType(typeof(T));
			if (instance == null) {
				GameObject obj = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<T>();
			}
		}
		return instance;
	}
}
