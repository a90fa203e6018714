/// <summary>
/// Kinds of battle items, as BattleGirlCtrl.getItem reads them (3 is the treasure box).
/// </summary>
public enum ITEM_KIND
{
	BOMB = 0,	// skill power
	COIN = 1,
	FEVER = 2,
}
