using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A formation of monsters (its children) that moves toward the girls (+x) while isStartMoving.
/// When its last monster is gone it leaves MonsterManager's list and destroys itself.
/// </summary>
public class BattleMonsterGroup : MonoBehaviour
{
	public MonsterManager _monsterManager;
	public bool isStartMoving = false;
	public float _backDistance = 10.0f;			// monsterBack (knock-back skill)

	private Vector3 mDirection = Vector3.right;
	private float mSpeed;						// world units per second
	private List<GameObject> mDangerMonsters = new List<GameObject>();	// members past the danger line

	// Sent by MonsterManager.instantiateGroup.
	void setMonsterManager(MonsterManager pManager)
	{
		_monsterManager = pManager;
	}

	// init(1, 1, speed, 8): x and y of the direction, and speed. What 8 stands for is not known; it is unused.
	public void init(int pDirectionX, int pDirectionY, float pSpeed, int pUnknown)
	{
		mDirection = new Vector3(pDirectionX, pDirectionY, 0);
		mSpeed = pSpeed;
	}

	// Straight along x, staying in the lanes.
	public void setStraightOnly()
	{
		mDirection.y = 0;
	}

	public void startMoving()
	{
		isStartMoving = true;
	}

	void Update()
	{
		if (isStartMoving) {
			transform.position += mDirection * mSpeed * Time.deltaTime;
		}
	}

	public void stopMonsterAnimation()
	{
		foreach (Animator animator in GetComponentsInChildren<Animator>()) {
			animator.speed = 0;
		}
	}

	public void startMonsterAnimation()
	{
		foreach (Animator animator in GetComponentsInChildren<Animator>()) {
			animator.speed = 1;
		}
	}

	public void monsterBack()
	{
		iTween.MoveBy(gameObject, iTween.Hash("x", -_backDistance, "time", 0.5f));
	}

	public void addMonsterToList(GameObject pMonster)
	{
		if (!mDangerMonsters.Contains(pMonster)) {
			mDangerMonsters.Add(pMonster);
		}
	}

	public void removeMonsterFromList(GameObject pMonster)
	{
		mDangerMonsters.Remove(pMonster);
	}

	// The dead line was reached (the caller plays MonsterManager.deadLineEffect): the members still listed
	// leave the danger zone, so they check the danger line again after the knock-back.
	public void deadLineEffectAndResetMonsterFromList()
	{
		foreach (GameObject monster in mDangerMonsters) {
			if (monster != null) {
				monster.GetComponent<BattleMonsterBase>().isInDangerZone = false;
			}
		}
		mDangerMonsters.Clear();
	}

	public void monsterIsKilled(GameObject pMonster)
	{
		mDangerMonsters.Remove(pMonster);
	}

	public void checkMonstersInGroup(float pDelay)
	{
		StartCoroutine(checkEmpty(pDelay));
	}

	private IEnumerator checkEmpty(float pDelay)
	{
		yield return new WaitForSeconds(pDelay);
		if (GetComponentsInChildren<BattleMonsterBase>().Length == 0) {
			_monsterManager.removeGroupFromList(this);
			Destroy(gameObject);
		}
	}
}
