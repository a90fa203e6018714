/*
 * Gives each subclass T one shared instance: Instance finds one in the scene or creates a
 * GameObject carrying T, and Awake destroys later duplicates and keeps the survivor across scene
 * loads.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    // インスタンスにアクセスするためのプロパティ
    public static T Instance
    {
		get
		{
			if (instance == null) 
			{
				// シーン上からインスタンスを探す
				instance = (T) FindObjectOfType(typeof(T));
				
				if (instance == null) 
				{
					// TがアタッチされたGameObjectを作り、アタッチする
					GameObject obj = new GameObject (typeof(T).Name.ToString ());
					instance = obj.AddComponent<T> ();
				}
			}
			
			return instance;
		}
    }

	protected virtual void Awake()
    {
        // 他のゲームオブジェクトにアタッチされているか調べる。
        // アタッチされている場合は破棄する。
        if (this != Instance) {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    //変数
    private static T instance;
}
