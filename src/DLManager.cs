using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Download status values sent in the "stats" entry of the DLManager callback.
/// </summary>
public static class TStats
{
	public const int START = 0;			// file list received, downloading starts
	public const int NOW_SUCCESS = 1;	// one more file written
	public const int SUCCESS = 2;		// every file written
	public const int ERROR = 3;
}

/// <summary>
/// Downloads an asset folder from the asset host to Application.persistentDataPath.
/// GET url?path=serverPath answers a JSON array with the names of the folder's files;
/// GET url?path=serverPath/name answers that file, written to persistentDataPath/localPath/name.
/// The callback target gets SendMessage(method, {"stats": TStats value, "time": milliseconds since start}).
/// </summary>
public class DLManager : Singleton<DLManager>
{
	// The same values under the names BackDownload uses.
	public static class CONNECT_STATUS
	{
		public const int NONE = TStats.START;
		public const int SIZE = TStats.NOW_SUCCESS;
		public const int COMPLETE = TStats.SUCCESS;
		public const int ERROR = TStats.ERROR;
	}

	// Busy flag shared by the asset loaders: they wait while it is true and clear it when done.
	public bool GetDownloadFlg;
	private GameObject mOwnerObj;
	private GameObject mCallBackObj;
	private string mCallBackMethod;

	void Update()
	{
		// A claim whose owner was destroyed before clearing it is released.
		if (GetDownloadFlg && mOwnerObj == null) {
			GetDownloadFlg = false;
		}
	}

	public void AssetBundleSetObj(GameObject pObj)
	{
		mOwnerObj = pObj;
		GetDownloadFlg = true;
	}

	public void setCallback(GameObject pObj, string pMethod)
	{
		mCallBackObj = pObj;
		mCallBackMethod = pMethod;
	}

	// Each download reports to the target that was set when it started.
	public void downLoad(string pUrl, string pServerPath, string pLocalPath)
	{
		StartCoroutine(download(pUrl, pServerPath, pLocalPath, mCallBackObj, mCallBackMethod));
	}

	private IEnumerator download(string pUrl, string pServerPath, string pLocalPath, GameObject pObj, string pMethod)
	{
		float startTime = Time.realtimeSinceStartup;
		IList files = null;
		using (WWW www = new WWW(pUrl + "?path=" + Uri.EscapeDataString(pServerPath))) {
			yield return www;
			if (string.IsNullOrEmpty(www.error)) {
				files = MiniJSON.Json.Deserialize(www.text) as IList;
			}
		}
		if (files == null) {
			callBack(pObj, pMethod, TStats.ERROR, startTime);
			yield break;
		}
		callBack(pObj, pMethod, TStats.START, startTime);

		string dir = Path.Combine(Application.persistentDataPath, pLocalPath);
		foreach (object name in files) {
			using (WWW www = new WWW(pUrl + "?path=" + Uri.EscapeDataString(pServerPath + "/" + name))) {
				yield return www;
				if (!string.IsNullOrEmpty(www.error)) {
					callBack(pObj, pMethod, TStats.ERROR, startTime);
					yield break;
				}
				string file = Path.Combine(dir, name.ToString());
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllBytes(file, www.bytes);
			}
			callBack(pObj, pMethod, TStats.NOW_SUCCESS, startTime);
		}
		callBack(pObj, pMethod, TStats.SUCCESS, startTime);
	}

	private void callBack(GameObject pObj, string pMethod, int pStats, float pStartTime)
	{
		Dictionary<string, int> data = new Dictionary<string, int>();
		data["stats"] = pStats;
		data["time"] = (int)((Time.realtimeSinceStartup - pStartTime) * 1000);
		// The target may have been destroyed by a scene load meanwhile.
		if (pObj != null) {
			pObj.SendMessage(pMethod, data);
		}
	}

	// Where downLoad(url, "folder/id", "Android/folder/id") put a file: name is "id/file".
	public string getFilePath(string pFolder, string pName)
	{
		return getFilePathWithOS(pFolder, pName, Const.FILE_PLATFORM_ANDROID);
	}

	public string getFilePathWithOS(string pFolder, string pName, string pOS)
	{
		return "file://" + Application.persistentDataPath + "/" + pOS + "/" + pFolder + "/" + pName;
	}
}
