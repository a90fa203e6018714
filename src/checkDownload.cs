/*
 * On Start, asks ResourcesManager to check and download costumes 1 to num, one per call. The same
 * list holds exactly one id each time: with num 3 the calls see [1], [2], then [3].
 */
using UnityEngine;
using System.Collections.Generic;


public class CheckDownload : MonoBehaviour {

	public int num;

	List<int> idList;

	// Use this for initialization
	void Start () {
		ResourcesManager resourcesManager    = GameCtrl.GetInstance().gameObject.GetComponent<ResourcesManager>();

		idList = new List<int>();
		for(int i=0; i < num; i++){
			idList.Add(i + 1);
			resourcesManager.checkAndDownload("Costumes",idList,null,"completeAssetBundleDownload");
			idList.Remove(idList[0]);
		}


	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
