/*
 * Holds one team girl's stats, her object and slot, and her character.
 */
using UnityEngine;

public class GirlEntity
{
	public GameObject obj;
	public GameObject btnSlot;
	public float hitpoint;
	public float attack;
	public int bullets;
	public float intervalTime;
	public ConstTable.GunType bulletType;
	public bool isSkillOn;

	// キャラクター
	public CharacterEntity character;
}
