/*
 * Fetches all scenario rows and rebuilds the local story table inside one transaction.
 * getScenarioAll stores the caller's delegate and waits on sendNoParam. OnCompleteStory deletes
 * the old rows, writes each line with a running row number and a per-story line number, commits,
 * and then calls CallBack and the stored delegate with the raw list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// あらすじを取得(通信).
/// </summary>
public class BGApi_story : BGApi<BGApi_story>
{
	public delegate void OnCallBack(IList iList);
	
	// コールバックの変数
	private OnCallBack mCallBack;
	
	/// <summary>
	/// あらすじ情報のタグ.
	/// </summary>
	private const	string	URL_STORY = "scenario/get-scenario";

	public BGApi_story()
	{
	}

	/// <summary>
	/// あらすじの情報を全て取得.
	/// </summary>
	/// <param name="callBack">Call back.</param>
	public IEnumerator getScenarioAll(OnCallBack callBack = null)
	{
		mCallBack = callBack;
		yield return StartCoroutine(sendNoParam(URL_STORY, new OnComplete(OnCompleteStory)));
	}
	
	// あらすじ情報 更新時に呼ばれます.
	public void OnCompleteStory(IList iList){
		Debug.Log("コールバック");
		List<TStories> datas = BaseEntity.convertJsonToData<TStories>(iList);
		DataCtrl dataCtrl = new DataCtrl();

		SqliteDatabase sqlDB = TransactionStart();

		int flgCount		= 0;
		int msgCount = 0;
		string keyName = string.Empty;

		if(datas != null) {
			dataCtrl.deleteStoryData(sqlDB);
		}

		foreach(TStories data in datas) {

			flgCount ++;

			// msgCount restarts at 1 whenever storyId changes. For ids A, A, B the rows get
			// flgCount 1, 2, 3 and msgCount 1, 2, 1.
			if(data.storyId == keyName) {
				msgCount ++;
			} else {
				msgCount = 1;
			}

			keyName = data.storyId;

			Debug.Log (data.command);
			
			// セリフに改行記号がある場合
			if ( data.command.IndexOf("\n") >= 0){
				// A command containing a line break stores pieces 0 and 1 of the split as two
				// rows, advancing both counters between them.
				string[] tmpStr = data.command.Split(new string[] { "\n" }, StringSplitOptions.None);
				dataCtrl.setStoryData(sqlDB, flgCount, data.storyId, msgCount, tmpStr[0]);
				flgCount ++;
				msgCount ++;
				dataCtrl.setStoryData(sqlDB, flgCount, data.storyId, msgCount, tmpStr[1]);

			} else {
				dataCtrl.setStoryData(sqlDB, flgCount, data.storyId, msgCount, data.command);
			}
		}


		TransactionCommit(sqlDB);


		// 受け取ったデータを送る
		CallBack();
		if (mCallBack != null) {
			mCallBack(iList);
		}
	}
}
