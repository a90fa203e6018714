/*
 * Loads a chapter's background sprite from the ChapterBackground asset bundle into every direct
 * child named BackGround under the given object. The path comes from the data layer for that
 * chapter id, and the completion callback only logs.
 */
using UnityEngine;

public class MapBackGroundManager : MonoBehaviour {
	public Sprite[] mapBackgrounds;
	private int MAP_COUNT = 10;

	public void setBackgroundSprite(int pId, GameObject pObj) {
		string packageName = "ChapterBackground";		//packageの名前
		
		DataCtrl mDataCtrl = new DataCtrl();
		string path = mDataCtrl.getChapterBackground(pId);
		ResourcesManager mResourcesManager = ((GameCtrl.GetInstance()).gameObject).GetComponent<ResourcesManager>();
		
		// Only direct children are checked, not deeper descendants.
		for(int i = 0; i < pObj.transform.childCount ; i++ ) {
			if(pObj.transform.GetChild(i).name == "BackGround") {
				StartCoroutine(mResourcesManager.loadAssetBundle(pObj.transform.GetChild(i).GetComponent<SpriteRenderer>(), 
				                                                 packageName, 
				                                                 path, 
				                                                 gameObject, 
				                                                 "callBackloadAssetBundle"));
			}
		}
		
	}
	private void callBackloadAssetBundle() {
		Debug.Log("callback!");
	}

	private void setSprite(int pId, SpriteRenderer pSr) {
		// Ids are 1-based: id 1 picks mapBackgrounds[0].
		pSr.sprite = mapBackgrounds[pId-1];
	}
}
