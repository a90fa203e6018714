/*
 * Holds the purchasable item catalogue as three parallel arrays indexed by ITEM_TYPE: store
 * product ids, prices and item counts. setPriceData replaces the price array with DataCtrl data at
 * most once per process, guarded by a static flag.
 */
using UnityEngine;

public class ConstItem {

	private static bool setPriceFlg = false;
	
    public enum ITEM_TYPE
    {
        ITEM_01 = 0,
		ITEM_02 = 1,
		ITEM_03 = 2,
		ITEM_04 = 3,
		ITEM_05 = 4,
		ITEM_06 = 5
    }
	
	public static string[] ITEM_ID = new string[]
	{
		"jp.co.dalrimex.gungungirls.stone01",
		"jp.co.dalrimex.gungungirls.stone02",
		"jp.co.dalrimex.gungungirls.stone03",
		"jp.co.dalrimex.gungungirls.stone04",
		"jp.co.dalrimex.gungungirls.stone05",
		"jp.co.dalrimex.gungungirls.stone06"
	};
	
	public static int[] ITEM_PRICE = new int[]
	{
		100,
		500,
		900,
		2100,
		4100,
		5400
	};
	
	public static int[] ITEM_NUM = new int[]
	{
		5,
		25,
		50,
		125,
		250,
		360
	};
	
	/** 商品価格を上書きする。*/
	public static void setPriceData()
	{
		if(setPriceFlg) // 一度呼び出されていたら以下の処理を実行しない
		{
			return;
		}
		// The flag is set before the fetch, so a failing getPriceList call is not retried on later
		// calls.
		setPriceFlg = true; // 一度処理をしたことを記録する
		
		// 商品価格を取得したデータで上書きする
		DataCtrl dataCtrl = new DataCtrl();
		ITEM_PRICE = dataCtrl.getPriceList(2);
	}
}
