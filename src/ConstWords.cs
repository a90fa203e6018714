/*
 * Shared Japanese display strings for in-game terms, kept as compile-time constants.
 */
using UnityEngine;

public class ConstWords {

	public const string COIN = "コイン";
	public const string MAGIC_STONE = "魔晶弾";
	public const string MAGIC_GIRL = "魔砲少女";
}
