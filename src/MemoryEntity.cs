/*
 * Holds one story entry: chapter, mission, scenario code, clear flag, story type and id.
 */
using UnityEngine;

public class MemoryEntity {

	public int chapterId;
	public string chapterName;
	
	public string missionName;
	
	public string scenarioCode;
	public int clearFlg;
	public int storyType;
	public int storyId;

	/// <summary>
	/// Copies all seven fields from mMemory into this instance; a null argument throws.
	/// </summary>
	public void Clone(MemoryEntity mMemory)
	{
		this.chapterName = mMemory.chapterName;
		this.missionName = mMemory.missionName;
		this.scenarioCode = mMemory.scenarioCode;
		this.clearFlg = mMemory.clearFlg;
		this.storyType = mMemory.storyType;
		this.storyId = mMemory.storyId;
		this.chapterId = mMemory.chapterId;
	}
}
