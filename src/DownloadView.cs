using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Bulk download screen (update files at the title, first-run assets from BackDownload). Downloads
/// every serverURLPaths[i] of the update manager to Android/localURLPaths[i] through DLManager, one
/// after another, showing the progress; then sends FinishDownloading (or ErrorDownloading) to _CallBackObj.
/// </summary>
public class DownloadView : MonoBehaviour
{
	public GameObject _CallBackObj;
	public TextMesh _ProgressText;		// "done/total"

	private int mStats;
	private bool mFileEnd;

	public void downloadViewstart(BGApi_update_manager pManager)
	{
		StartCoroutine(downloadAll(pManager.serverURLPaths, pManager.localURLPaths));
	}

	private IEnumerator downloadAll(ArrayList pServerPaths, ArrayList pLocalPaths)
	{
		DLManager mDLManager = Singleton<DLManager>.GetInstance();
		int count = pServerPaths.Count;
		for (int i = 0; i < count; i++) {
			showProgress(i, count);
			mFileEnd = false;
			mDLManager.setCallback(gameObject, "callbackDownload");
			mDLManager.downLoad(Const.JSON_URL, pServerPaths[i].ToString(), Const.FILE_PLATFORM_ANDROID + "/" + pLocalPaths[i]);
			while (!mFileEnd) {
				yield return null;
			}
			if (mStats == TStats.ERROR) {
				_CallBackObj.SendMessage("ErrorDownloading", SendMessageOptions.DontRequireReceiver);
				yield break;
			}
		}
		showProgress(count, count);
		_CallBackObj.SendMessage("FinishDownloading");
	}

	private void callbackDownload(Dictionary<string, int> data)
	{
		mStats = data["stats"];
		if (mStats == TStats.SUCCESS || mStats == TStats.ERROR) {
			mFileEnd = true;
		}
	}

	private void showProgress(int pDone, int pCount)
	{
		_ProgressText.text = pDone + "/" + pCount;
	}
}
