/*
 * Holds a power-up item's master and owned ids, text, type, effect and selection flag.
 */
using UnityEngine;

public class PowerUpItemEntity 
{
	public int mItemsId;			
	public int tItemsId;			
	public string mItemsName;			
	public string mItemsDescription;
	public int mItemsType;
	public int mItemsEffect;
	
	public bool isSelected;
	
	public void debugContent(){
	}
}
