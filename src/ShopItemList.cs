/*
 * Builds the shop's scrolling item list with one row per ConstItem entry, and passes a tapped
 * row's item type to the shop controller, locking scrolling until the purchase finishes.
 */
using MiniJSON;
using UnityEngine;

public class ShopItemList : MonoBehaviour {

	public GameObject ItemList;
	public GameObject Item;
	private float maxScroll;
	private float minScroll;
	public GameObject ScroolObj;
	public ScrollObjCtrl _scroll;
	private bool dragMoveFlg = false;
	private float DragTime = 0;
	/// <summary>
	/// Static, so every list shares it; it stays true until other code clears it.
	/// </summary>
	public static bool buyFlg= false;
	public GameObject shopCtrl;
	private string item = "魔晶弾";
	// Use this for initialization
	void Start () {
		ConstItem.setPriceData();
		if(ConstItem.ITEM_NUM.Length>=3) {
			// Rows are 2.2 units apart and three fit without scrolling, so five items give 4.4;
			// fewer than three items leave it at 0.
			maxScroll = 0.0f + (ConstItem.ITEM_NUM.Length-3)*2.2f;
		}
		_scroll.scrollMax = maxScroll;
		Item.GetComponent<setShopDate> ().setName (0);
		// The template becomes row 0 and its clones rows 1 onward, each named by its stone count.
		Item.name = ConstItem.ITEM_NUM[0].ToString();
		Item.transform.localPosition = new Vector3(0,0,0);
		GameObject obj;
		for (int i = 1; i < ConstItem.ITEM_NUM.Length; i++) {
			
			obj = (GameObject)Instantiate(Item);
			obj.transform.parent = ItemList.transform;
			obj.transform.localPosition = new Vector3(0,-i*2.2f,0);
			obj.name = ConstItem.ITEM_NUM[i].ToString();
			obj.GetComponent<setShopDate> ().setName (i);

		}
	}
	
	// Update is called once per frame
	void Update () {

		if (buyFlg) {
						if (_scroll.enabled) {
				_scroll.enabled = false;
						}
				} else {
					if(!_scroll.enabled){
						_scroll.enabled = true;
					}
				}
	}
	private void actionBuyStone(GameObject obj){
		// Taps during a drag or while a purchase is under way are ignored.
		if (!dragMoveFlg && !buyFlg) {
			buyFlg = true;

			int buyObetType = int.Parse(obj.transform.parent.name);
			shopCtrl.SendMessage ("actionBuyStone",obj.transform.parent.GetComponent<setShopDate>().type);
		}
	}
}
