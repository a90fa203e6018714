using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObbChecker : MonoBehaviour
{

		string nextScene = "Sc01Splash";

		string expPath;
		/// <summary>
		/// Grows by one newline-terminated line per log call and is never cleared.
		/// </summary>
		string logtxt = "";
		/// <summary>
		/// Limits the path logging and the scene load in checkObbFiles to the first call on this
		/// instance.
		/// </summary>
		bool alreadyLogged = false;
		bool downloadStarted = false;


		void log (string t)
		{
				logtxt += t + "\n";
				print ("MYLOG " + t);
		}
		
		
		// Use this for initialization
		void Start ()
		{
				checkIfAndroid ();

		}


		/* 外部とのインターフェース */
		public string MOVE_TITLE="moveTitle";
		//	どこに遷移するかどうかの判定値
		public bool isCheckingObb=false;
		//ダウンロード先のURL
		string storeUrl ="https://play.google.com/store/apps/details?id=jp.co.dalrimex.krkrshooting";

		public void checkIfAndroid ()
		{		
		Debug.Log("checkObbFiles...");
		if(isCheckingObb==true){
				Debug.Log("checks Obb!");
				checkObbFiles ();   				
		} else {
				Debug.Log("No checking go to the title...");
				// SendMessage reaches any component on this GameObject with a method named
				// moveTitle, including this class's private moveTitle, which loads nextScene.
				this.gameObject.SendMessage(MOVE_TITLE);
		}
		}



void checkObbFiles ()
		{

				if (!GooglePlayDownloader.RunningOnAndroid ()) {
			
						DialogManager.Instance.SetLabel("OK", "Cancel", "Close");
						Debug.Log ("Use GooglePlayDownloader only on Android device!");
						DialogManager.Instance.ShowSubmitDialog ("エラー", "拡張ストレージが利用できません。", delegate (bool result){
								Debug.Log ("submited!");		
						});
						
						return;
				}

				expPath = GooglePlayDownloader.GetExpansionFilePath ();
				// A null path means expansion storage is unavailable, so only the error dialog is
				// shown.
				if (expPath == null) {
						DialogManager.Instance.SetLabel("OK", "Cancel", "Close");					
						DialogManager.Instance.ShowSubmitDialog ("エラー", "拡張ストレージが利用できません。", delegate (bool result) {			
								Debug.Log ("submited!");		
						});									
			
				} else {
						string mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);
						string patchPath = GooglePlayDownloader.GetPatchOBBPath (expPath);

						if (!alreadyLogged) {
								alreadyLogged = true;
								log ("expPath = " + expPath);								
								log ("Main = " + mainPath);
								if (mainPath != null)
								{
										log ("DL COMPLETED");								
										// The scene load happens at once here, before the checks
										// that follow in this method.
										moveTitle();										
								}
						}
						log(" NO MAIN PATH");
						if(mainPath == null){										
								DialogManager.Instance.SetLabel("アプリを終了", "Google Playを開く", "Close");										
								// The callback ignores result, so either button quits the app.
								DialogManager.Instance.ShowSubmitDialog("ファイルのダウンロードに失敗しています。", "一度アプリを削除し、\n\r再度Google Playからダウンロードをお試しください。", delegate(bool result) {
										terminateApp();												
								});										
						}
				}
		}

		protected IEnumerator loadLevel ()
		{
				string mainPath;
				// A do-while waits 0.5 s before the first check and then keeps polling every 0.5 s
				// until the main OBB path is non-null.
				do {
						yield return new WaitForSeconds(0.5f);
						mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);
						log ("waiting mainPath " + mainPath);
				} while(mainPath == null);
				// If more than one loadLevel coroutine runs, only the first to get past the wait
				// loads the file.
				if (!downloadStarted) {
						downloadStarted = true;
						string uri = "file://" + mainPath;
						log("downloading " + uri);
						// Version 0 is the cache key that LoadFromCacheOrDownload uses for this
						// file.
						WWW www = WWW.LoadFromCacheOrDownload (uri, 0);
						
	
						
						yield return www;
						
						if (www.error != null) {
								log ("wwww error " + www.error);	
						} else {
								this.gameObject.SendMessage(MOVE_TITLE);
						}
						
	
	
				}
	
		}


		void moveTitle(){
				Application.LoadLevel (nextScene);
		}

		void openGooglePlay(){
			
				Application.OpenURL (storeUrl);
		
		}

		void terminateApp(){
			Debug.Log("FINISH");
			Application.Quit();
			}




}
