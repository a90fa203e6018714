using UnityEngine;

/// <summary>
/// On the battle scene root (Sc05Battle). BattleGameManager sets EndBattle when the battle is over and
/// ChangeScene to where to go: 0 play the battle again, 1 cleared, 2 given up. This leaves the battle.
/// It must sit on an object that stays active after a clear (the manager hides its own parent then).
/// </summary>
public class BattleSceneCtrl : MonoBehaviour
{
	public static bool EndBattle = false;
	public static int ChangeScene = 0;

	void Update()
	{
		if (!EndBattle) {
			return;
		}
		EndBattle = false;
		if (ChangeScene == ValConst.ZERO) {
			Application.LoadLevel(ConstTable.SCENE_BATTLE);
		} else {
			GameCtrl.GetInstance().loadScene(ConstTable.SCENE_HOME);
		}
	}

	// Sent by BattleMonsterBase.Damage when a monster dies; the clear itself is found by
	// BattleGameManager.checkIfEnemyIsCleared once the container is empty.
	void ClearCheck(MonsterEntity pMonster)
	{
		Debug.Log("ClearCheck: " + pMonster.name);
	}
}
