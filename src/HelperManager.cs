/*
 * Builds the list of support helpers and makes sure the costume asset bundles they use are
 * downloaded. getHelperList sends friend ids read through DataCtrl to the support-leader API,
 * waits for the setHelpersList callback, and marks each helper's is_friend. It then collects the
 * distinct costume ids plus the stage costume and starts a download coroutine. That coroutine
 * waits for finishedAssetBundleDownload to set a flag before moving helpersListStatus to
 * GET_COSTUMES.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelperManager : MonoBehaviour {
	public List<FriendEntity> helpersList;
	MapScene _mapScene;
	public enum GET_HELPERS_LIST_STATUS
	{
		NONE = 0,
		GET_HELPERS = 1,
		GET_COSTUMES = 2,
	}
	public GET_HELPERS_LIST_STATUS helpersListStatus;
	/// <summary>
	/// Cleared before each bundle download and set by finishedAssetBundleDownload; the download
	/// coroutine polls it.
	/// </summary>
	private bool mIsBundleDownloaded;

	void Start() {
		_mapScene = gameObject.GetComponent<MapScene>();
	}

	/// <summary>
	/// The caller must wait for helpersListStatus to reach GET_COSTUMES, which only the download
	/// coroutine sets. It is reset to NONE at the start of each call, so a second call waits for its own
	/// response.
	/// </summary>
	public IEnumerator getHelperList(){
		DataCtrl mDataCtrl = new DataCtrl();
		helpersList = new List<FriendEntity>();
		helpersListStatus = GET_HELPERS_LIST_STATUS.NONE;

		float now = Time.realtimeSinceStartup;
		int[] friendIdsUnavailable = mDataCtrl.getFriendListFromLocalDBWhereUsedInEightHours();

		if (friendIdsUnavailable != null) {
			string ids = string.Empty;
			for (int i = 0; i < friendIdsUnavailable.Length; i++)
			{
				ids = ids + friendIdsUnavailable[i];
				ids = ids + " ";
			}
			Debug.Log(ids);
		} else
		{
			Debug.Log("friend is null");
		}
		
		Debug.Log("TIME OF SQL");
		Debug.LogWarning((Time.realtimeSinceStartup - now).ToString());

		now = Time.realtimeSinceStartup;
		SingletonMonoBehaviour<BGApi_friend>.Instance.getSupportLeaderList(friendIdsUnavailable, setHelpersList);
		// The callback sets GET_HELPERS, which ends this per-frame wait; if the callback never
		// arrives, the loop keeps waiting.
		while (helpersListStatus == GET_HELPERS_LIST_STATUS.NONE) {
			yield return null;
		}
		Debug.Log("NEW API RESPONCE");
		Debug.LogWarning((Time.realtimeSinceStartup - now).ToString());

		Debug.Log("Complete");

		List<int> costumeIdsArray = new List<int>();

		foreach (var friend in helpersList)
		{
			Debug.Log("LOOP!\n" + "Friend id : " + friend.id + "\nFriend name : " + friend.name + "\nFriend charaId : " + friend.mCharaId + "\nFriend GunId : " + friend.mGunsId +"\nFriend CostumeId ; "+friend.mCostumesId+ "Friend is Friend? : "+friend.friendFlag);
			// friendFlag 1 maps to is_friend true; any other value maps to false.
			if (friend.friendFlag == 1)
			{
				friend.is_friend = true;
			} else
			{
				friend.is_friend = false;
			}
			
			// Costume ids are kept distinct: helpers wearing 5, 5 and 8 plus stage costume 8 yield
			// the list [5, 8].
			if (!costumeIdsArray.Contains(friend.mCostumesId))
			{
				costumeIdsArray.Add(friend.mCostumesId);
				Debug.Log("costume id " + friend.mCostumesId + " is added");

			}
		}

		int addStageCos = (int)GameCtrl.GetInstance ().StageCostumesId;
		// A stage costume id of 0 or less is treated as none and is not downloaded.
		if ((addStageCos > 0) && (!costumeIdsArray.Contains(addStageCos)))
		{
			costumeIdsArray.Add (addStageCos);
			Debug.Log ("stage costume id " + addStageCos + " is added");
		}
		
		now = Time.realtimeSinceStartup;
		// The download coroutine is started but not yielded, so getHelperList ends here and the
		// time logged below covers only starting it.
		StartCoroutine(downloadAssetsUsedByFriends(costumeIdsArray));
		
		Debug.Log("Download Total Time");
		Debug.LogWarning((Time.realtimeSinceStartup - now).ToString());
	}

	private IEnumerator downloadAssetsUsedByFriends(List<int> pCostumeIdsArray) {
		ResourcesManager mResourcesManager = ((_mapScene.mGameCtrl).gameObject).GetComponent<ResourcesManager>();
		mIsBundleDownloaded = false;
		yield return StartCoroutine(mResourcesManager.assetBundleDownload("Costumes", pCostumeIdsArray, gameObject));
		
		while (!mIsBundleDownloaded) {
			Debug.Log("SD downloading...");
			yield return null;
		}
		helpersListStatus = GET_HELPERS_LIST_STATUS.GET_COSTUMES;
	}
	
	private void finishedAssetBundleDownload() {
		Debug.Log("finishedAssetBundleDownload");
		mIsBundleDownloaded = true;
	}
	private void setHelpersList(IList iList){
		Debug.Log("Get HelpersList callback!");
		List<FriendEntity> mHelpersList = BaseEntity.convertJsonToData<FriendEntity>(iList);
		Debug.Log("count:" + mHelpersList.Count);
		for(int i = 0 ; i < mHelpersList.Count ; i++){
			// Entries are appended to the list that getHelperList reset, so index i here matches
			// converted entry i.
			helpersList.Add(mHelpersList[i]);
			Debug.Log("helperList[" + i + "]: " + helpersList[i].id);
		}
		helpersListStatus = GET_HELPERS_LIST_STATUS.GET_HELPERS;
	}
}
