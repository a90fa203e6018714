/*
 * Holds mission progress and state; the getters derive new and cleared from progressNow.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionEntity : EntityBase
{

	public int missionId;
	public int child;
	public string name;
	public int totalStage;
	public int progressNow;
	public int period;
	public int stamina;
	public int waveNum;
	public bool isUnlocked;
	public bool isSide;
	
	public int stageNum;
	public string categoryId;
	
	public List<string> scores = new List<string>();
	
	public int badge; //1:New 0:なし
	
	public bool getIsNew() {
		// badge is not consulted.
		if(progressNow == 0) return true;

		return false;
	}
	
	public bool getIsCleared() {
		// Exact equality, so with totalStage 0 a fresh mission is both new and cleared.
		if(progressNow == totalStage) return true;
		
		return false;
	}
}
