/*
 * Shop item entry: setName fills the quantity and price labels from the ConstItem tables at the
 * given index and picks the matching item type. Update turns the button collider off whenever
 * ShopItemList.buyFlg is set.
 */
using UnityEngine;

public class setShopDate : MonoBehaviour {


	public TextMesh nameLabel ;
	
	public TextMesh numLabel ;
	
	public TextMesh moneyLabel ;

	public ConstItem.ITEM_TYPE type ;
	

	
	public Collider BtnColider ;

	bool EnableFlg ;
	
	public void setName(int typenum = 0){
		
	numLabel.text = ConstItem.ITEM_NUM[typenum]+"個" ;
		moneyLabel.text = ConstItem.ITEM_PRICE[typenum] + "円" ;

		
		Debug.Log ("hopItem;"+ typenum );

	
		switch (typenum)
		{
		case 0:
		type = ConstItem.ITEM_TYPE.ITEM_01 ;
		break;
		case 1:
		type = ConstItem.ITEM_TYPE.ITEM_02 ;
		break;
		case 2:
		type = ConstItem.ITEM_TYPE.ITEM_03 ;
		break;
		case 3:
		type = ConstItem.ITEM_TYPE.ITEM_04 ;
		break;
		case 4:
		type = ConstItem.ITEM_TYPE.ITEM_05 ;
		break;
		case 5:
		type = ConstItem.ITEM_TYPE.ITEM_06 ;
		break;
		// Indexes outside 0–5 fall back to ITEM_01, but the label lookups above run first, so the
		// index must still be valid for ITEM_NUM and ITEM_PRICE.
		default:
		type = ConstItem.ITEM_TYPE.ITEM_01 ;
		break ;
		}
		


		Debug.Log ("hopItem;"+ type );

	}
	





	// Update is called once per frame
	void Update () {
	
	if (ShopItemList.buyFlg) 
		{
		BtnColider.enabled = false;	
		}
		else
		{
		BtnColider.enabled = true;	
		}

	}
}
