/*
 * Loads one asset bundle at a time, from the cache or the network, and tells a caller object when
 * it is ready. LoadAssetBundle records the caller and starts loadAsset. loadAsset frees any
 * earlier bundle, downloads the new one, then sends completeAssetBundle to the caller or unloads
 * on failure. Update and assetUnLoad release the bundle once the caller is gone or done.
 */
using UnityEngine;
using System.Collections;


public class AssetBundleLoadCtrl : MonoBehaviour
{
		protected static AssetBundleLoadCtrl instance;
		public bool LoadAssetFlg;
		public GameObject CallBackObj;
		public AssetBundle mAssetBundle;
		public string finalLoadObjName;
		public bool errorFlg;

		public static AssetBundleLoadCtrl Instance {
				get {

						if (instance == null) {
								// On first access this looks for a component already in the scene;
								// if there is none it logs an error and returns null.
								instance = (AssetBundleLoadCtrl)FindObjectOfType (typeof(AssetBundleLoadCtrl));
								if (instance == null) {
										Debug.LogError ("AssetBundleLoadCtrl Instance Error");					
								}
						}
						return instance;
				}
		}

		public void LoadAssetBundle (string path, GameObject obj)
		{
				finalLoadObjName = obj.name;
				Debug.Log ("loadPath;" + path);
				CallBackObj = obj;
				LoadAssetFlg = true;
				StartCoroutine (loadAsset (path));
		}

		private IEnumerator loadAsset (string path)
		{
				errorFlg = false;
				//手作りのassetBundleの解放
				if (mAssetBundle != null) {
						mAssetBundle.Unload (true);
				}
				
				// Version 1 is passed with the URL, so a bundle cached for that URL and version is
				// reused instead of downloaded again.
				using (WWW www = WWW.LoadFromCacheOrDownload (path, 1)) {
						
						yield return www;
						// read the AssetBundle
						if (string.IsNullOrEmpty (www.error) == true) {
								
								mAssetBundle = www.assetBundle;
								
								
						} else {
								// ロード失敗
								errorFlg = true;				
						}
						
						www.Dispose ();
				}

				// The message goes out only when the caller still exists, is active and loading
				// succeeded; otherwise the bundle and its loaded objects are released.
				if (CallBackObj != null && CallBackObj.activeInHierarchy == true && errorFlg == false) {
						CallBackObj.SendMessage ("completeAssetBundle");
						
				} else {
						//失敗したときのメモリ確保
						assetUnLoad (true);	
				} 
		}

		/*
		 * 呼び出し先が途中でいなくなる可能性に備える。
		 */
		public void Update ()
		{
				//コールバックが呼ばれず強制終了させる
				if (mAssetBundle != null && CallBackObj == null) {
						// A destroyed caller compares equal to null in Unity, so a bundle left
						// behind by a vanished caller is freed here.
						assetUnLoad (true);	
				} 	
		}

		public void assetUnLoad (bool flg = false)
		{
				Debug.Log ("releseAsset");
				//メモリの解放
				
				if (mAssetBundle != null) {
						
						mAssetBundle.Unload (flg);
						mAssetBundle = null;
				}	
				
				CallBackObj = null;
				LoadAssetFlg = false;
		}
}
