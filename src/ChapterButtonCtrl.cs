/*
 * Stores a MemoryEntity and a callback object, and sends the entity to that object's
 * actionBtnChapter; nothing is sent when no callback is set.
 */
using UnityEngine;

public class ChapterButtonCtrl : MonoBehaviour {

	GameObject CallObj;
	MemoryEntity mMemory;
	
	private void setMemoryData(MemoryEntity _memory){
		mMemory = _memory;
	}
	
	private void setCallBack(GameObject obj){
		CallObj = obj;
		
	}
	
	private void actionBtnChapter(){
		if(CallObj != null){
			CallObj.SendMessage("actionBtnChapter",mMemory);
		}
	}



}
