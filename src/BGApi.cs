/*
 * Generic base for API singletons. It posts a form to a server endpoint as a coroutine, waits with
 * a timeout, and parses the JSON reply with MiniJSON. It then either passes the reply's "result"
 * list to an OnComplete handler or shows an error alert. Subclasses store their caller's
 * OnCallBack in rj, start send with their own completion handler, and that handler later fires
 * CallBack. Alert buttons reach handlers by method-name strings on this gameObject. The fields
 * timeOutFlg, mUrl, mParam and mComplete are per-instance state shared by send, the timeout wait
 * and retry, so a second send started before the first ends overwrites them.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

//--------------------------------
//　BGロコミュXAPIアクセスクラス
//--------------------------------
public class BGApi<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
	/// <summary>
	/// ret defaults to null, and CallBack invokes the delegate with no argument, so callers fired
	/// through CallBack always receive null.
	/// </summary>
	public delegate void OnCallBack( IDictionary ret = null );
	/// <summary>
	/// Callback the caller passed to a subclass request method, kept here until its completion
	/// handler calls CallBack.
	/// </summary>
	protected OnCallBack rj;
	// Some handlers spell the same callback slot mCallBack; BaseEntity statics are also used unqualified.
	protected OnCallBack mCallBack { get { return rj; } set { rj = value; } }
	/// <summary>
	/// These wrappers forward to BaseEntity statics, so the flag is shared by every subclass and
	/// entity operation rather than kept per instance.
	/// </summary>
	protected static bool exceptionFlg { get { return BaseEntity.exceptionFlg; } set { BaseEntity.exceptionFlg = value; } }
	protected static List<E> convertJsonToData<E>(IList rows) where E : BaseEntity, new() { return BaseEntity.convertJsonToData<E>(rows); }
	protected static IEnumerator replaceUpdate<E>(List<E> datas) where E : BaseEntity { return BaseEntity.replaceUpdate<E>(datas); }
	protected static IEnumerator deleteInsert<E>(SqliteDatabase sqlDB, List<E> datas) where E : BaseEntity { return BaseEntity.deleteInsert<E>(sqlDB, datas); }
	//--------------------------------

	public delegate void OnComplete( IList resList );
	/// <summary>
	/// Seconds, compared against elapsed Time.time in ResponceCheckForTimeOutWWW; 300 gives a
	/// five-minute limit.
	/// </summary>
	private float timeOut = 300.0f;
	protected GameObject loading;

	/// <summary>
	/// Set only by the timeout wait; each send method reads it and resets it to false so the next
	/// request starts clean.
	/// </summary>
	private bool timeOutFlg = false;
	/// <summary>
	/// mUrl and mParam are stored only after the user check in send passes, so retry resends the
	/// same endpoint and the already-filled form.
	/// </summary>
	private string mUrl;
	private WWWForm mParam;
	/// <summary>
	/// Reset at the start of send and sendCreateUser, and set true only when the server answers
	/// with failed code 801.
	/// </summary>
	public bool  ErrorName;
	private OnComplete mComplete;

	//  POST送信用
	public IEnumerator send( string url, WWWForm param = null , OnComplete Callback = null)
	{

		GameObject gameCtrl = GameCtrl.GetInstance().gameObject;

		ErrorName = false;
		Debug.Log("send url = http://gungungirls-ap.example/gungungirls/public/" + url);
		mComplete = Callback;
		

		// A missing form is replaced so the AddField calls below always have a target.
		if (param == null)
		{
			param = new WWWForm();
		}
		if(GameCtrl.versionCode == null)
		{
			GameCtrl.versionCode = "1.0.0";
		}

		// Every request from send carries app_version and app_os before any user fields are added.
		param.AddField( "app_version", GameCtrl.versionCode );
		param.AddField( "app_os", "Android" );

		// With a stored user, its id goes out twice (as id and user_id) along with uuid.
		TUsers user = TUsers.getUserInfo();
		//ユーザー情報がある場合はリクエストパラメータに載せる
		if(user != null)
		{
			param.AddField( "id", user.id );
			param.AddField( "uuid", user.uuid );
			param.AddField( "user_id", user.id );
		}
		else
		{
			//ユーザー作成とユーザー引継ぎ以外はAPIを叩かない
			if(url != "user-mobile-change/upd-user-data" )
			{
				// Without a stored user, every endpoint except upd-user-data is refused: the
				// common-error flag is raised and the coroutine ends with no request and no
				// callback.
				if (gameCtrl != null)gameCtrl.GetComponent<GameCtrl>()._GameMgr._isCommonErrorCallBack = true;
				yield break;
			}
		}

		mUrl = url;
		mParam = param;

		WWW req;
		// When encryption is on, the whole encoded form body is read as UTF-8 text, encrypted, and
		// sent as the single field ggg_param; the reply is decrypted the same way before parsing.
		if(gameCtrl.GetComponent<GameCtrl>()._isEncryption)
		{
			WWWForm cryptParam = new WWWForm();
			cryptParam.AddField("ggg_param",AESCrypt.EncryptRJ256(Encoding.UTF8.GetString(param.data)));
			req = new WWW("http://gungungirls-ap.example/gungungirls/public/" + url, cryptParam );
		}
		else
		{
			req = new WWW("http://gungungirls-ap.example/gungungirls/public/" + url, param );
		}

		yield return this.StartCoroutine(ResponceCheckForTimeOutWWW(req, timeOut));

		// A timeout is checked before req.error, so a request that timed out shows the timeout
		// alert, not the transport-error alert.
		if(timeOutFlg)
		{
			timeOutFlg = false;
			showRetryPopup("通信タイムアウト","電波の良い所で再度試してください。");
		}
		else if( string.IsNullOrEmpty( req.error ) )
		{
			IDictionary info;
			if(gameCtrl.GetComponent<GameCtrl>()._isEncryption)
			{
				string deCrypt = AESCrypt.DecryptRJ256(req.text);
				info = ( IDictionary )Json.Deserialize( deCrypt );
			}
			else
			{
				info = ( IDictionary )Json.Deserialize( req.text );
			}


			//通信できて結果が失敗だった場合
			if( info["failed"] != null )
			{
				Debug.Log( "api response err.  failed:" + info["failed"]);
				int failedCode = int.Parse(info["failed"].ToString());
				Debug.LogWarning("api response err.  failed:" + failedCode);
				if(failedCode == 801)
				{
					// The callback receives null here, so a caller tells this case apart from
					// success by checking ErrorName.
					ErrorName = true;
					Callback(null);
				}
				else if(failedCode == 998)
				{
					showFailedPopUp("メンテナンス中","現在メンテナンス中です。\nしばらくしてからアプリを起動してください。");
				}
				else if(failedCode == 999)
				{
					showVersionPopup("アップデートのお知らせ","最新バージョンのアップデートが必要です。");
				}
				else if(failedCode == 600)
				{
					showFailedPopUp("ユーザー認証不可","ユーザーが存在しません。\r\nアプリを再起動してお試しください。\r\n\r\n改善されない場合、下記サポート窓口までお問い合わせください。\r\nメール: support＠mail.example");
				}
				else
				{
					showFailedPopUp("アプリケーションエラー","下記サポート窓口までお問い合わせください。\r\nメール: support＠mail.example");
				}
			}
			//通信と成功だった場合
			else
			{
				Debug.Log("api response success");
				if(Callback != null) 
				{
					// On success, info["result"] is cast to IList; subclass handlers iterate this
					// list.
					Callback( ( IList )info["result"] );
				}
				else
				{
					Debug.Log ("コールバックなし");
				}
				
			}
		}
		else
		{
			Debug.Log ("api response commonsystem err" + Callback);
			// Transport errors open the retry alert and also raise the common-error flag on the
			// game manager.
			showRetryPopup("通信エラー","電波の良い所で再度試してください。");
			if (gameCtrl != null)gameCtrl.GetComponent<GameCtrl>()._GameMgr._isCommonErrorCallBack = true;
			else Debug.Log("No set gameCtrl");
		}
	}
	/// <summary>
	/// Same flow as send, but with no user check, no user fields, and no stored mUrl/mParam. Its
	/// errors open the OK-only alert rather than the retry alert.
	/// </summary>
	public IEnumerator sendCreateUser( string url, WWWForm param = null , OnComplete Callback = null)
	{
		
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		
		ErrorName = false;
		Debug.Log("send url = http://gungungirls-ap.example/gungungirls/public/" + url);
		
		
		if (param == null)
		{
			param = new WWWForm();
		}
		
		Debug.Log(GameCtrl.versionCode);
		if(GameCtrl.versionCode == null)
		{
			GameCtrl.versionCode = "1.0.0";
		}
		
		param.AddField( "app_version", GameCtrl.versionCode );
		param.AddField( "app_os", "Android" );

		WWW req;
		if(gameCtrl._isEncryption)
		{
			WWWForm cryptParam = new WWWForm();
			cryptParam.AddField("ggg_param",AESCrypt.EncryptRJ256(Encoding.UTF8.GetString(param.data)));
			req = new WWW("http://gungungirls-ap.example/gungungirls/public/" + url, cryptParam );
		}
		else
		{
			req = new WWW("http://gungungirls-ap.example/gungungirls/public/" + url, param );
		}
		
		yield return this.StartCoroutine(ResponceCheckForTimeOutWWW(req, timeOut));
		
		if(timeOutFlg)
		{
			timeOutFlg = false;
			showFailedPopUp("通信タイムアウト","電波の良い所で再度試してください。");
		}
		else if( string.IsNullOrEmpty( req.error ) )
		{
			IDictionary info;
			if(gameCtrl._isEncryption)
			{
				string deCrypt = AESCrypt.DecryptRJ256(req.text);
				info = ( IDictionary )Json.Deserialize( deCrypt );
			}
			else
			{
				info = ( IDictionary )Json.Deserialize( req.text );
			}
			
			//通信できて結果が失敗だった場合
			if( info["failed"] != null )
			{
				Debug.Log( "api response err.  failed:" + info["failed"]);
				int failedCode = int.Parse(info["failed"].ToString());
				Debug.LogWarning("api response err.  failed:" + failedCode);
				if(failedCode == 801)
				{
					// Here ErrorName is set after Callback returns, so the callback still sees the
					// false value set at the start of this call.
					Callback(null);
					ErrorName = true;
				}
				else if(failedCode == 998)
				{
					showFailedPopUp("メンテナンス中","現在メンテナンス中です。\nしばらくしてからアプリを起動してください。");
				}
				else if(failedCode == 999)
				{
					showVersionPopup("アップデートのお知らせ","最新バージョンのアップデートが必要です。");
				}
				else if(failedCode == 600)
				{
					showFailedPopUp("ユーザ認証不可","ユーザが存在しません。");
				}
				else
				{
					showFailedPopUp("アプリケーションエラー","サポートに問い合わせてください。");
				}
			}
			//通信と成功だった場合
			else
			{
				Debug.Log("api response success");
				if(Callback != null) 
				{
					Callback( ( IList )info["result"] );
				}
				else
				{
					Debug.Log ("コールバックなし");
				}
				
			}
		}
		else
		{
			Debug.Log ("api response commonsystem err");
			showFailedPopUp("通信エラー","電波の良い所で再度試してください。");
		}
	}

	//  POST送信用
	public IEnumerator sendNoParam( string url, OnComplete Callback = null)
	{
		// GET request (no form) to a different base path, without version, user fields or
		// encryption. Failed code 801 opens an input-error alert here instead of reaching the
		// caller.
		WWW req = new WWW("http://gungungirls-ap.example/gungunscenario/public/" + url);
		yield return this.StartCoroutine(ResponceCheckForTimeOutWWW(req, timeOut));
		if(timeOutFlg)
		{
			timeOutFlg = false;
			showRetryPopup("通信タイムアウト","電波の良い所で再度試してください。");
			yield break;
		}
		if( string.IsNullOrEmpty( req.error ) )
		{
			IDictionary info = ( IDictionary )Json.Deserialize( req.text );
			//通信できて結果が失敗だった場合
			if( info["failed"] != null )
			{
				Debug.Log( "api response err.  failed:" + info["failed"]);
				int failedCode = int.Parse(info["failed"].ToString());
				Debug.LogWarning("api response err.  failed:" + failedCode);
				if(failedCode == 801)
				{
					showFailedPopUp("入力エラー","正しい値を入力してください。");
				}
				else if(failedCode == 998)
				{
					showFailedPopUp("メンテナンス中","現在メンテナンス中です。\nしばらくしてからアプリを起動してください。");
				}
				else if(failedCode == 999)
				{
					showVersionPopup("アップデートのお知らせ","最新バージョンのアップデートが必要です。");
				}
				else if(failedCode == 600)
				{
					showFailedPopUp("ユーザ認証不可","ユーザが存在しません。");
				}
				else
				{
					showFailedPopUp("アプリケーションエラー","サポートに問い合わせてください。");
				}
			}
			//通信と成功だった場合
			else
			{
				Debug.Log("api response success");
				if(Callback != null) 
				{
					Callback( ( IList )info["result"] );
				}
				else
				{
					Debug.Log ("コールバックなし");
				}
			}
		}
		else
		{
			Debug.Log ("api response commonsystem err");
			showRetryPopup("通信エラー","電波の良い所で再度試してください。");
			GameCtrl gameCtrl = GameCtrl.GetInstance();
			if (gameCtrl != null)gameCtrl._GameMgr._isCommonErrorCallBack = true;
			else Debug.Log("No set gameCtrl");
		}
	}

	/// <summary>
	/// Polls once per frame until the request is done. Example: started at Time.time 10.0, the wait
	/// keeps yielding while elapsed &lt; 300 and sets timeOutFlg at 310.0. Time.time is scaled game
	/// time, so a timeScale of 0 also stops the clock.
	/// </summary>
	private IEnumerator ResponceCheckForTimeOutWWW(WWW www, float timeout)
	{
		float requestTime = Time.time;
		while (false == www.isDone)
		{
			if (Time.time - requestTime < timeout)
				yield return null;
			else
			{
				Debug.LogWarning("TimeOut");
				timeOutFlg = true;
				break;
			}
		}
		// One more frame is yielded after the loop, whether it ended on completion or on timeout.
		yield return null;
	}

	protected void CallBack()
	{
		if (rj != null)
			rj();
	}

	/// <summary>
	/// Clears exceptionFlg first so a flag left by an earlier operation does not mark this
	/// transaction failed; the caller must pass the returned database to TransactionCommit or
	/// TransactionRollBack.
	/// </summary>
	protected SqliteDatabase TransactionStart()
	{
		BaseEntity.exceptionFlg = false;
		SqliteDatabase sqliteDB = new SqliteDatabase("girls.db",false);  // girls.dbのコネクション開く
		sqliteDB.transactionStart();
		return sqliteDB;
	}

	/// <summary>
	/// Same as TransactionStart but on the master database file.
	/// </summary>
	protected SqliteDatabase MasterTransactionStart()
	{
		BaseEntity.exceptionFlg = false;
		SqliteDatabase sqliteDB = new SqliteDatabase("m_girls.db",false);  // m_girls.dbのコネクション開く
		sqliteDB.transactionStart();
		return sqliteDB;
	}


	protected void TransactionCommit(SqliteDatabase sqlDB)
	{
		sqlDB.transactionCommit();
	}

	protected void TransactionRollBack(SqliteDatabase sqlDB)
	{
		sqlDB.transactionRollBack();
	}

	// app_logにエラーログ送信
	protected void sendAppErrLog(string errMethodName = null)
	{
		// Removes the loading object, then forwards the method name with BaseEntity.errTable and
		// errLog to the app_log singleton.
		Destroy(loading);
		BGApi_app_log log = SingletonMonoBehaviour<BGApi_app_log>.Instance;
		log.sendAppErrLog("Method Name : " + errMethodName +
						  " / Table Name : " + BaseEntity.errTable +
						  " / Exception : " + BaseEntity.errLog);
	}

	/// <summary>
	/// buttons and functions are matched by index: the first button runs tappedVersionPopupButton,
	/// the second runs onErroeTitle, both called by name on this gameObject.
	/// </summary>
	private void showVersionPopup(String title,String context)
	{
		Debug.Log("OpenAlert");
		string[] titles = { title, context };
		string[] buttons = { "ストアへ","タイトルへ" };
		string[] functions = { "tappedVersionPopupButton","onErroeTitle" };
		AlertViewCtrl.Instance.ErrorOpenMessage( titles, this.gameObject, buttons, functions
		                                             ,40,45,1.5f);

	}

	/// <summary>
	/// Target of the title and OK buttons in every alert here; it removes the loading object before
	/// loading the title scene.
	/// </summary>
	private void onErroeTitle()
	{
		Destroy(loading);

		GameCtrl gameCtrl = GameCtrl.GetInstance();
		gameCtrl.loadScene(ConstTable.SCENE_TITLE);
	}

	/// <summary>
	/// One OK button that leads only back to the title; no retry is offered.
	/// </summary>
	private void showFailedPopUp(String title,String context)
	{
		Debug.Log("OpenAlert");
		string[] titles = { title, context };
		string[] buttons = { "OK" };
		string[] functions = { "onErroeTitle" };
		AlertViewCtrl.Instance.ErrorOpenMessage( titles, this.gameObject, buttons, functions
		                                             ,30,45,1.5f);
	
	}

	/// <summary>
	/// Destroys the loading object before searching, and returns null when nothing tagged
	/// CommonPopup exists.
	/// </summary>
	private GameObject getCommonPopup()
	{
		Destroy(loading);
		GameObject obj = GameObject.FindWithTag("CommonPopup");
		if(obj == null)
		{
			GameObject root = GameObject.FindWithTag("NguiRoot");
		}
		return obj;
	}

	/// <summary>
	/// Opens the store page, then loads the title scene.
	/// </summary>
	private void tappedVersionPopupButton()
	{
		//ストアへ
		string url = "https://play.google.com/store/apps/details?id=jp.co.example.GunGunGirls";
		Application.OpenURL(url);
		//タイトルへ
		changeSceneTitle();
		
	}
	
	private void tappedCommonPopupButton()
	{
		//タイトルへ
		changeSceneTitle();
	}


	private void changeSceneTitle()
	{
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		gameCtrl.loadScene(ConstTable.SCENE_TITLE);
	}

	/// <summary>
	/// The first button reruns the stored request through retry; the second returns to the title.
	/// </summary>
	private void showRetryPopup(string title,string context)
	{
		Destroy(loading);
		Debug.Log("OpenAlert");
		string[] titles = { title, context };
		string[] buttons = { "リトライ","タイトルへ" };
		string[] functions = { "retry","onErroeTitle" };
		AlertViewCtrl.Instance.ErrorOpenMessage( titles, this.gameObject, buttons, functions
		                                         ,40,45,1.5f);
		
	}

	/// <summary>
	/// Resends the url, form and completion handler last stored by send.
	/// </summary>
	private void retry()
	{
		StartCoroutine(this.send( mUrl, mParam, mComplete) );
	}

	public void tappedRetryPopupButton(int index)
	{
		switch (index) {
		case 2:
			break;
		default:
			break;
		}
	}
}
