/*
 * Runs the stone-buying dialog chain on its own. It ensures a purchase controller object exists
 * and registers itself with PurchasesCtr. It then leads from an age choice through, for the two
 * younger groups, a consent question to a confirmation showing count and price, ending in
 * PurchasesCtr.Purchases. ShopItemList.buyFlg is cleared on cancel and in EndPurchasesCallBack.
 */
using UnityEngine;

public class ShopPurchasesCtrl : MonoBehaviour {

	private int buyStone;

	public GameObject purchaseCtr;

	public GameObject CallObj;

	private ConstItem.ITEM_TYPE itemType;

	public void Start ()
	{
		// Reuses an existing object with the prefab's name; otherwise it instantiates the prefab
		// and renames the copy so the next lookup finds it.
		if (GameObject.Find (purchaseCtr.name) == null) {
			GameObject obj = Instantiate (purchaseCtr) as GameObject;
			obj.name = purchaseCtr.name;
		}

		PurchasesCtr.Instance.setCallObj(this.gameObject);

	}

	public void actionBuyStone (ConstItem.ITEM_TYPE type)
	{
		Debug.Log ("buy");
		buyStone = ConstItem.ITEM_NUM [(int)type];

		itemType = type;

		//showSelectCategoryAlertView
		string[] title = new string[]{ "年齢を選択してください", "あなたの年齢によって魔晶弾を買える金額が\r\n異なります。\r\n正しい年齢を選んでください" };
		string[] buttonLabel = new string[]{ "１６歳未満\r\n\r\n1ヶ月\r\n(2,000円まで)", "16~19歳\r\n\r\n1ヶ月\r\n(5,000円まで)", "20歳以上\r\n\r\n制限なし" };
		// Buttons map in order to underAge1, underAge and overAge1, setting age 0, 1 and 2.
		string[] functions = new string[]{ "underAge1", "underAge", "overAge1" };
		AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 40, 40, 1.5f);

	}

	public void stoneBuy ()
	{
		PurchasesCtr.Instance.Purchases (itemType);
	}


	public void cancelBuy ()
	{
		ShopItemList.buyFlg = false;
	}

	public void ageError ()
	{
		Debug.Log ("ageOver");
		string[] title = new string[]{ "購入限度額を超えました。" };
		string[] buttonLabel = new string[]{ "OK" };
		// The limit-exceeded notice's OK button is paired with cancelBuy, which clears buyFlg.
		string[] functions = new string[]{ "cancelBuy", "cancelBuy" };
		AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 40, 50, 1.5f);

	}


	public void overAge1 ()
	{
		
		PurchasesCtr.Instance.setAge (2);
		
		overAge ();
	}

	public void EndPurchasesCallBack ()
	{

		Debug.Log ("EndCallBack");

		ShopItemList.buyFlg = false;



	}

	public void overAge ()
	{
		
		// The price comes from ITEM_PRICE by the same enum index as buyStone, so actionBuyStone
		// must run first.
		string[] title = new string[]{ "魔晶弾の購入", "魔晶弾を" + buyStone + "個購入します。\r\n金額 " + ConstItem.ITEM_PRICE [(int)itemType] + "円" };
		string[] functions = new string[]{ "cancelBuy", "stoneBuy" };
		string[] buttonLabel = new string[]{ "いいえ", "はい" };
		AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 60, 50, 1f);

	}
	
	public void underAge1 ()
	{
		PurchasesCtr.Instance.setAge (0);

		string[] title = new string[]{ "未成年の方へ", "かならずお父さん、お母さんのおゆるしを\r\nもらってから買ってください。\r\n\r\nおゆるしはもらいましたか？" };
		string[] functions = new string[]{ "cancelBuy", "overAge" };
		string[] buttonLabel = new string[]{ "いいえ", "はい" };
		AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 40, 50, 1.5f);

	}
	
	public void underAge ()
	{
		
		PurchasesCtr.Instance.setAge (1);
		string[] title = new string[]{ "未成年の方へ", "かならずお父さん、お母さんのおゆるしを\r\nもらってから買ってください。\r\n\r\nおゆるしはもらいましたか？" };
		string[] functions = new string[]{ "cancelBuy", "overAge" };
		string[] buttonLabel = new string[]{ "いいえ", "はい" };
		AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 40, 50, 1.5f);
	}






}
