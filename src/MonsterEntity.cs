/*
 * Holds a monster's stats, projectile values beside a bulletFlg flag, and two GameObject
 * references, obj and item.
 */
using UnityEngine;

public class MonsterEntity : EntityBase
{
    public string name;
    public int type;
    public int Weight;
    public float hp;
    public float hpMax;
    public float atk;
    public float speed;

    public bool bulletFlg;
    public float bulletShotTime;
    public float bulletSpeed;
    public float bulletWeight;
    public float bulletAttack;

    public GameObject obj;

	public GameObject item;
}
