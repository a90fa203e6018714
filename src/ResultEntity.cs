/*
 * Rewards from one result: coins, experience and an item array.
 */
using UnityEngine;

public class ResultEntity {

	public int coins;
	public int exp;
	public ResultItemEntity[] items;
}
