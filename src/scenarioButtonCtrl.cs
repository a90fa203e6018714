/*
 * Stores a MemoryEntity and sends it as BtnScenario to the grandparent transform's object.
 */
using UnityEngine;

public class scenarioButtonCtrl : MonoBehaviour {

	MemoryEntity mMemory;
	
	private void setScenario(MemoryEntity _memory){
		mMemory = _memory;
	
	}
	
	private void actionBtnScenario(){
		transform.parent.parent.SendMessage("BtnScenario",mMemory);
	}
}
