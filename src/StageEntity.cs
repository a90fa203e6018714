/*
 * Holds one stage's ids, cost, waves, score rank, clear state, event window and weekly settings;
 * it has no methods.
 */
using UnityEngine;
using System;

public class StageEntity : EntityBase
{
	public int chapterId;                    //00
	public int missionId; //1
	public int stageId;                  //15
	public string name;               //3
	public int color;                 //4
	public int stamina;               //9
	public int waveNum;                  //14
	public int stageLevel;
	
	public string scoreRank;
	public bool isCleared;
	
	public bool isEvent;
	/// <summary>
	/// Unset DateTime fields hold default(DateTime), not null.
	/// </summary>
	public DateTime startTime;
	public DateTime endTime;
	
	public int playCount;
	
	public int isWeekly;
	public int weekDay;
}
