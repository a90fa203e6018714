/*
 * Reports tutorial progress to the server and, when the tutorial is completed, stores the present
 * box items the server returns. Both requests keep the caller's callback in rj. The log request
 * calls it as soon as the send completes, while the completion request first writes any
 * TPresentBoxItems rows and calls sendAppErrLog instead if a write fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using MiniJSON;

//通信処理（チュートリアルに関わる部分。
public class BGApi_tutorial : BGApi<BGApi_tutorial>
{
	/// <summary>
	/// Url tutorial
	/// </summary> 
	private const string URL_TUTORIAL_LOG = "tutorial/tutorial-log";
	/// <summary>
	/// Url tutorial_完了
	/// </summary> 
	private const string URL_TUTORIAL_COMPLETE = "tutorial/tutorial-complete";
    
    
    
    public void setTutorialLog(string tutorialNo, OnCallBack callBack = null)
	{
		rj = callBack;
		WWWForm postData = new WWWForm ();
		postData.AddField ("tutorialId", tutorialNo);
		StartCoroutine (send (URL_TUTORIAL_LOG, postData, new OnComplete(OnCompleteTutorialLog)));
	}
	/// <summary>
	/// The response list is ignored; only the callback is run.
	/// </summary>
	public void OnCompleteTutorialLog(IList list)
	{
		CallBack ();
	}	
	
	

	public void TutorialCompleteLog(OnCallBack callBack = null)
	{
		rj = callBack;
		// A null form is passed, so no fields are posted with this request.
		StartCoroutine (send (URL_TUTORIAL_COMPLETE, null, new OnComplete(OnCompleteTutorialComplete)));
	}
	public void OnCompleteTutorialComplete(IList list)
	{
		StartCoroutine(OnCompleteTutorialCompleteEx(list, MethodInfo.GetCurrentMethod().Name));
	}	
	public IEnumerator OnCompleteTutorialCompleteEx(IList iList, string methodName)
	{
	    Debug.Log("OnCompleteTutorialCompleteEx");

		// Only entries whose table is the present box items table are applied, and the first
		// failed write stops the loop.
		for (var i = 0; i < iList.Count; i++) {

			if (iList [i] is IDictionary) {
				IDictionary iDict = (IDictionary)iList [i]; 
				string table = iDict ["table"].ToString ();
				Debug.Log (table);
				if(table == TPresentBoxItems.TABLE_NAME){
					List<TPresentBoxItems> datas = BaseEntity.convertJsonToData<TPresentBoxItems> ((IList)iDict["data"]);
					yield return StartCoroutine (BaseEntity.replaceUpdate<TPresentBoxItems> (datas));
					if (BaseEntity.exceptionFlg) 	break;
				}
			}
		}
		if(BaseEntity.exceptionFlg){
			sendAppErrLog(methodName);
		} else {
			CallBack();
		}
	}   	
}
