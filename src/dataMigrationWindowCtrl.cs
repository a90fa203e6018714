/*
 * Runs a data migration window. Tapping an input area opens a text input, and the accepted value
 * is stored by InputPassword as a number or by InputCode as text. actionSendCode hides the window
 * and asks for confirmation through AlertViewCtrl, naming cancelSendCode or doDataMigration as the
 * replies. doDataMigration shows an error alert naming whichever value is missing, or else sends
 * both values to the mobile change API and shows a small loading view. On the reply,
 * sendChangeCodeCallBack marks the tutorial complete, stops the loading view, records the change
 * and destroys the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class dataMigrationWindowCtrl : MonoBehaviour
{
	// View---
	public TextMesh TitleMessage;
	// 閉じるボタン
	public GameObject BtnObj;
	// パスワード
	public TextMesh pwInputText;
	// パスワード入力箇所
	public GameObject pwInputFiled;
	// 機種変更コード
	public TextMesh codeInputText;
	// 機種変更コード入力箇所
	public GameObject codeInputFiled;
	// 呼び出し元オブジェクト
	GameObject CallObj;
	
	/// <summary>
	/// Parsed password. It stays 0 until InputPassword runs, so doDataMigration treats any value
	/// below 1 as not entered.
	/// </summary>
	int tmpID;
	/// <summary>
	/// Stays null until InputCode runs. doDataMigration treats only null as a missing code, so an
	/// empty string counts as entered.
	/// </summary>
	string code;

	void setMigrationView(GameObject obj) {
		// View再セット---
		transform.localPosition = new Vector3(0, 0, -6.5f);
		TitleMessage.text = "データ引き継ぎ";
		BtnObj.SetActive(true);
		// 値セット---
		CallObj = obj;
	}
	
	void actionCloseWindow() {
		// ビューを削除して終了する。

		Destroy(this.gameObject);
	}
	
	// 入力枠を押した
	void actionInputText(GameObject obj) {
	
		Debug.Log("InputText");
		string valueType = string.Empty;
		// In each array, the first name matches this class's handler for accepted input and the
		// second matches InputNG.
		string[] InputOKObjName   = {     "InputPassword", "InputNG"};
		string[] InputOKObjName2   = {     "InputCode", "InputNG"};
	
		// パスワード
		if(obj.name == "pwInputColider"){
			InputTextDate.Instance.TextInputView(10, gameObject, valueType, pwInputText, false, InputOKObjName, 1);
		}else {
			InputTextDate.Instance.TextInputView(15, gameObject, valueType, codeInputText, false, InputOKObjName2, 1);
		}
	}
	
	// 文字入力が不正な場合
	void InputNG() {
		Debug.Log("InputNG");
	}
	
	// パスワードを入力した
	void InputPassword() {
		Debug.Log("InputPassword");
		tmpID=int.Parse(pwInputText.text);
	}
	// 機種変更コードを入力した
	void InputCode() {
		Debug.Log("InputCode");
		code=codeInputText.text;
	}
	
	void actionSendCode(){
		// ビューを隠す
		this.gameObject.SetActive(false);
		
		string[] messages            = { "データの移行を行います。\nよろしいですか。" };
		string[] responseCaption   = { "いいえ", "はい" };
		string[] respoonseSelectors = { "cancelSendCode", "doDataMigration" };
		AlertViewCtrl.Instance.OpenView(messages, this.gameObject, responseCaption, respoonseSelectors,
		                                60, 50, 1.5f, -16.0f);
	}
	
	public void doDataMigration(){
		Debug.Log("doDataMigration");
		// ビューを再表示
		transform.localPosition = new Vector3(0, 0, -3f);
		
		// Four cases: no password and no code, no password only, no code only, or both present.
		// Only the last case calls the API.
		if(tmpID<1) {
			if (code == null) {
				Debug.Log ("OpenAlert");
				// エラーメッセージ
				string[] messages            = { "入力エラー", "パスワードと機種変更コードを入力してください。" };
				string[] responseCaption   = { "OK" };
				string[] respoonseSelectors = { "onErroeTitle" };
				AlertViewCtrl.Instance.ErrorOpenMessage(messages, this.gameObject, responseCaption, respoonseSelectors,
				                                        40, 45, 1.5f);
			} else {
				Debug.Log ("OpenAlert");
				// エラーメッセージ
				string[] messages            = { "入力エラー", "パスワードを入力してください。" };
				string[] responseCaption   = { "OK" };
				string[] respoonseSelectors = { "onErroeTitle" };
				AlertViewCtrl.Instance.ErrorOpenMessage(messages, this.gameObject, responseCaption, respoonseSelectors,
				                                        40, 45, 1.5f);
			}
		} else {
			if (code == null) {
				Debug.Log ("OpenAlert");
				// エラーメッセージ
				string[] messages            = { "入力エラー", "機種変更コードを入力してください。" };
				string[] responseCaption   = { "OK" };
				string[] respoonseSelectors = { "onErroeTitle" };
				AlertViewCtrl.Instance.ErrorOpenMessage(messages, this.gameObject, responseCaption, respoonseSelectors,
				                                        40, 45, 1.5f);
			} else {
				// API
				BGApi<BGApi_mobile_change>.OnCallBack doDataMigrationCB = sendChangeCodeCallBack;
				// sendChangeCodeCallBack runs when the request answers, and it stops the loading
				// view that is started just below.
				SingletonMonoBehaviour<BGApi_mobile_change>.Instance.sendChangeCode (tmpID, code, doDataMigrationCB);
	
				// ローディング窓を表示
				GameObject _GameControllers = GameObject.Find ("_GameControllers");
				_GameControllers.GetComponent<GameCtrl> ().startSmallLoading ();
			}
		}
	}
	
	// 機種変更完了
	public void sendChangeCodeCallBack(System.Collections.IDictionary idict) {

		Debug.Log("sendChangeCodeCallBack");
		GameObject _GameControllers = GameObject.Find ("_GameControllers");

		_GameControllers.GetComponent<GameCtrl> ()._GameMgr._TutorialManager.setTutorialCompleted();
		//--- ローディング回収
		_GameControllers.GetComponent<GameCtrl> ().stopSmallLoading ();
		_GameControllers.GetComponent<GameCtrl> ()._isMobileChange = true;
		// Stores the completed change in PlayerPrefs so it is kept across restarts.
		PlayerPrefs.SetInt("MobileChangeFlg", 1);
		Destroy(this.gameObject);
	}
	
	// データ移行を行わない
	public void cancelSendCode() {
		
		Debug.Log("cancelSendCode");
		
	}
	
	
	/// <summary>
	/// Named as the OK selector of the error alerts. It moves the window back to the depth that
	/// setMigrationView sets.
	/// </summary>
	void onErroeTitle() {
		Debug.Log("onErroeTitle");
		// ビューを再表示
		transform.localPosition = new Vector3(0, 0, -6.5f);
	}
	
	
}
