/*
 * Sends client logs to the server through the inherited send. The push log posts only the default
 * fields, while the error logs post a single "message" field. Each request method stores its
 * caller's callback in rj before starting, and the completion handler fires it. After an error log
 * is sent, an alert with one OK button leads back to the title scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// エラー時に使用する
/// アプリ、サーバーログを端末から取得して 
/// APIでサーバーに飛ばす
/// </summary>

public class BGApi_app_log : BGApi<BGApi_app_log>
{

	private const string URL_APP_LOG = "app-log/save-log";
	private const string URL_PUSH_LOG = "app-log/push-log";

	//プッシュ通知に使用する
	public void setPushLog( OnCallBack callBack = null)
	{
		// rj is shared, so a second call made before this one completes replaces its callback.
		rj = callBack;
		StartCoroutine(send(URL_PUSH_LOG,
		                    null,
		                    OnCompletePushLog));
	}
	public void OnCompletePushLog(IList list)
	{
		CallBack();
	}




	/// <summary>
	/// アプリのログを送信する メッセージ
	/// </summary>
	/// <param name="messageLog">Message log.</param>
	/// <param name="callBack">Call back.</param>
	public void sendAppErrLog( string messageLog, OnCallBack callBack = null)
	{
		rj = callBack;
		
		WWWForm param = new WWWForm();
		param.AddField("message",messageLog);

		StartCoroutine(send(URL_APP_LOG,
		                    param,
		                    OnCompleteErrLog));
	}

	/// <summary>
	/// アプリのログを送信する　
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	/// <param name="methodName">Method name.</param>
	/// <param name="option">Option.</param>
	/// <param name="exception">Exception.</param>
	/// <param name="callBack">Call back.</param>
	public void sendAppErrLog( string sceneName,
	                           string methodName,
	                           string option,
	                           string exception,
	                           OnCallBack callBack = null)
	{
		rj = callBack;

		// Example: scene "Battle", method "Load", empty option, and exception "E" give "SceneName
		// : Battle /  MethodName : Load /  Option :  /  Exception : E".
		string msg = "SceneName : " + sceneName +
								 " /  MethodName : " + methodName +
								 " /  Option : " + option +
								 " /  Exception : " + exception;

		WWWForm param = new WWWForm();
		param.AddField("message",msg);
		
		StartCoroutine(send(URL_APP_LOG,
		                    param,
		                    OnCompleteErrLog));
	}

	//app_log API成功時に呼ばれる
	public void OnCompleteErrLog( IList iList )
	{
		// The caller's callback runs before the alert opens. The list is not read, so the null
		// that send passes for failed code 801 is handled the same way.
		CallBack();

		//OKだけ


		Debug.Log("OpenAlert");
		string title = "アプリケーションエラー";
		string context = "サポートに問い合わせてください";
		string[] titles = { title,context };
		string[] buttons = { "OK" };
		string[] functions = { "onErroeTitle"};
		AlertViewCtrl.Instance.ErrorOpenMessage( titles, this.gameObject, buttons, functions
		                                         ,40,45,1.5f);

	}

	/// <summary>
	/// Used by the alert opened above, which calls handlers by name on this gameObject; unlike the
	/// base version, it does not destroy a loading object.
	/// </summary>
	private void onErroeTitle()
	{
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		gameCtrl.loadScene(ConstTable.SCENE_TITLE);
	}



}
