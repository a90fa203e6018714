using UnityEngine;
using System;

public class PresentEntity
{
	/// <summary>
	/// This is the primary key of the present box row, and itemType follows the type table below.
	/// </summary>
	public int tPresentBoxItemId;			//PK
	public int itemType;
	public int volume;
	public string message;
	public int itemId;
	public DateTime created;
	public DateTime storelimit;
	public bool isChecked;
	public Sprite itemSprite;
	
	/*
	Type	Constant
	1	GUN
	2	轭grade
	3	コイン
	4	フレンド石
	5	有料石
	6	無料石
	 */
	
	/*
	アイテムの受取種別
	0	プレゼントBOX
	1	ステージ開始時
	2	ステージ終了時
	3	ガチャチケット
	4	ショップ購入
	5	ガチャ
	 */
}
