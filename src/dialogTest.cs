/*
 * Shows sample dialogs on start: a two-choice dialog whose result either quits the app or opens
 * the store page, then two submit dialogs whose callbacks only log.
 */
using UnityEngine;

public class dialogTest : MonoBehaviour {


	// Use this for initialization
	private static System.Action<bool>	sz;
	private static System.Action<bool>	ta;
	string storeUrl = "https://play.google.com/store/apps/details?id=com.example.shootinggame";

	void Start () {
		DialogManager.Instance.SetLabel("アプリを終了", "Google Playを開く", "Close");
		DialogManager.Instance.ShowSelectDialog("ファイルのダウンロードに失敗しています。","再度Google Playからダウンロードをお試しください。",
		                                        delegate(bool result) {
			// true quits the app and false opens the store page.
			if(result) {
				Debug.Log("TRUE!!!!!");
				terminateApp();
			}else{
				Debug.Log("FALSE!!!!!");
				openGooglePlay();
			}
			Debug.Log( "result:" + result.ToString());
		} );
		
		DialogManager.Instance.ShowSubmitDialog( "submit dialog",
		                                        delegate(bool result) {
			Debug.Log( "submited!" );
		} );
		DialogManager.Instance.ShowSubmitDialog( "dialog title", "submit dialog",
		                                        delegate(bool result) {
			Debug.Log( "submited!" );
		} );
		
	}

	private void openGooglePlay(){
		Application.OpenURL (storeUrl);
	}

	private void terminateApp(){
		print ("FINISH");
		// Application.Quit has no effect in the editor.
		Application.Quit();
	}
}
