/*
 * Holds a union item's ids, name, attack, defense, hp and value; it has no methods.
 */
using UnityEngine;

public class UnionItemEntity : EntityBase {

	public int id;
	public int unionItemId;
	public string unionItemName;
	public int unionItemAttack;
	public int unionItemDefense;
	public int unionItemHp;
	public int value;
	
}
