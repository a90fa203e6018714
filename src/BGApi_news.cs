/*
 * Requests the news endpoint with an empty form and passes the raw reply list to the caller's
 * callback, which is cleared after one use so a later reply cannot call it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BGApi_news : BGApi<BGApi_news>{
	private const string URL_NEWS = "news/index";
	
	private OnCallBack mCallBack;
	public void testNews(OnCallBack callBack = null){
		mCallBack = callBack;
		
		Dictionary<string,string> s = new Dictionary<string,string>();
		s["user_id"] = "1";
		s["unit_id"] = "1";
		s["money_num"] = "1";
		s["free_coin_num"] = "1";
		s["gacha_ticket"] = "1";
		
		string jsonStr = MiniJSON.Json.Serialize(s);
		
		
		WWWForm form = new WWWForm();
		StartCoroutine(send(URL_NEWS, form, OnCompleteNews));
	}
	public void OnCompleteNews(IList iList){
		
		Debug.Log("コールバック");
		if ( mCallBack != null ) {
			mCallBack(iList);
			mCallBack = null;
		}
	}

	public delegate void OnCallBack(IList iList);
}
