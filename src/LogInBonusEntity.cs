/*
 * Total and weekly login counts, each with a reward name and amount.
 */
using UnityEngine;

public class LogInBonusEntity {

	public int totalLoginCount; 
	public string totalLoginItemName;
	public int totalLoginItemValue;
	public int weeklyLoginCount;
	public string weeklyLoginItemName;
	public int weeklyLoginItemValue;
}
