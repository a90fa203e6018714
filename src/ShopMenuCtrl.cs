/*
 * Drives the shop menu: it slides its panels in and out with iTween, and turns button presses into
 * chains of alert dialogs whose buttons call back into this object's methods by name. Stamina
 * recovery and the gun-slot and friend-slot expansions check the combined stone and paidStone
 * total, then spend from it. The expansions push the new player data with boxUpdate, and once that
 * call reports back through CompleteStoneLog, a coroutine records the consumption. Buying stones
 * goes through an age choice and, for the two younger groups, a consent question before
 * PurchasesCtr makes the purchase. Whether mMainCtrl is set decides where the back button returns
 * to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopMenuCtrl : MonoBehaviour
{
	/// <summary>
	/// Panels that slide in from x = 13 (this array) and x = -13 (the next one); fadeOutView sends
	/// them back to those positions.
	/// </summary>
	public GameObject[] _fadeInRight;
	public GameObject[] _fadeInLeft;

	public GameObject ShopMainButton;
	public MenuHeaderScript Header;
	public GameObject ShopListButton;
	public GameObject purchaseCtrl;

	private GameObject _ListButton;
	private int buyStone;
	/// <summary>
	/// Set to 1 once the item list is opened through actionBtnPurchase; actionBackBtn uses it to
	/// choose its return path.
	/// </summary>
	private int count;
	private ConstItem.ITEM_TYPE itemType;
	private Sc03HomeViewCtrl mMainCtrl;
	private GameCtrl _mGameCtr;
	private BattleGameManager mBattleGameManager;
	private bool isBattleScene = false;

	// Use this for initialization
	void Start ()
	{
		count = 0;
		Header._callObj = this.gameObject;
		_mGameCtr = GameObject.Find ("_GameControllers").GetComponent <GameCtrl> ();

		// Creates the purchase controller from its prefab only when no object with that name
		// exists, so reopening the shop reuses it. Renaming the copy to the prefab's name lets
		// this lookup find it next time.
		if (GameObject.Find (purchaseCtrl.name) == null) {
			GameObject obj = Instantiate (purchaseCtrl) as GameObject;
			obj.name = purchaseCtrl.name;
		}

		// Registers this menu with PurchasesCtr as its call object; the controller is ensured just
		// above, before Instance is used.
		PurchasesCtr.Instance.setCallObj(this.gameObject);
		fadeInView ();
	}
	
	public void setMainCtrl (GameObject homeObj)
	{
		mMainCtrl = homeObj.GetComponent<Sc03HomeViewCtrl> ();
	}
	
	public void actionBackBtn ()
	{
		// With count 1 the item list is showing and mMainCtrl takes it back to the shop; otherwise
		// the main menu fades in and goes home. Without mMainCtrl, as in battle, both branches
		// destroy this menu and call pauseGameOver.
		if (count == 1) {
			if (mMainCtrl != null) {
				mMainCtrl.actionBtnMenuShop (this.gameObject);
			} else {
				Destroy (this.gameObject);
				mBattleGameManager.pauseGameOver ();
			}
		} else {
			if (mMainCtrl != null) {
				mMainCtrl.menuUiFadeIn ();
				mMainCtrl.actionBtnMenuHome (this.gameObject);
			} else {
				Destroy (this.gameObject);
				mBattleGameManager.pauseGameOver ();
			}
		}
		
		
	}

	public void fadeInView ()
	{
		for (int i = 0; i < _fadeInRight.Length; i++) {
			// Each panel starts 13 units right and eases into place over 0.4 s, staggered 0.1 s
			// per index (i = 2 starts at 0.2 s). Because of ignoretimescale, it still runs when
			// Time.timeScale is zero.
			iTween.MoveFrom (_fadeInRight [i], iTween.Hash ("x", 13f, "time", (float)0.4, "delay", (float)0.1 * i, "easetype", iTween.EaseType.easeOutQuad, "ignoretimescale", true));
			iTween.FadeFrom (_fadeInRight [i], iTween.Hash ("time", 0f, "delay", 0.2f, "ignoretimescale", true));
		}
		for (int i = 0; i < _fadeInLeft.Length; i++) {
			iTween.MoveFrom (_fadeInLeft [i], iTween.Hash ("x", -13f, "time", (float)0.4, "delay", (float)0.1 * i, "easetype", iTween.EaseType.easeOutQuad, "ignoretimescale", true));
			iTween.FadeFrom (_fadeInLeft [i], iTween.Hash ("time", 0f, "delay", 0.2f, "ignoretimescale", true));
		}
	}

	public void setBattleGameManager (BattleGameManager pBattleGameManager)
	{
		mBattleGameManager = pBattleGameManager;

		// Moves the menu 8 units left and 19 back on z and scales it to 1.6 for battle; since it
		// offsets the current position, each call moves it again.
		this.gameObject.transform.localPosition = new Vector3 (this.gameObject.transform.localPosition.x - 8.0f, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z - 19.0f);
		this.gameObject.transform.localScale = new Vector3 (1.6f, 1.6f, 1.6f);

		isBattleScene = true;
	}

	public void actionBtnPurchase ()
	{
		count = 1;

		ItemMakeList ();

	}

	public void actionBtnRecover ()
	{
		PlayerEntity player;
		DataCtrl dataCtrl = new DataCtrl ();
		player = dataCtrl.getPlayer ();
		
		// Recovery costs 3, counted across stone and paidStone together; when the total is short,
		// the dialog offers actionBtnPurchase instead.
		if (player.stone + player.paidStone >= 3) {
			string[] title = new string[]{ "スタミナ回復", "魔晶弾3個を使用して、\r\nスタミナを全回復しますか？" };
			string[] functions = new string[]{ "recoverCancel", "recoverSelect" };
			string[] buttonLabel = new string[]{ "いいえ", "はい" };
			// The function names are methods on this object, paired by index with buttonLabel, so
			// the first label goes with recoverCancel.
			AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 40, 50, 1.5f);

		} else {
			string[] title = new string[]{ "魔晶弾が足りません", "購入しますか？" };
			string[] functions = new string[]{ "recoverCancel", "actionBtnPurchase" };
			string[] buttonLabel = new string[]{ "いいえ", "はい" };
			AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 60, 50, 1.5f);

		}
	}

	public void recoverSelect ()
	{
		PlayerEntity player;
		DataCtrl dataCtrl = new DataCtrl ();
		player = dataCtrl.getPlayer ();


		// Stamina is filled before the player is handed to usedPurchaseStone, which is passed -3
		// for the stones spent.
		player.stamina = player.staminaMax;
		PurchasesCtr.Instance.usedPurchaseStone (-3, 1, player);

		Debug.Log ("Recover");
		Debug.Log ("usedStone");

		string[] title = new string[]{ "スタミナを全回復しました" };
		string[] functions = new string[]{ "recoverCancel", "recoverCancel" };
		string[] buttonLabel = new string[]{ "OK" };
		AlertViewCtrl.Instance.OpenView (title, null, buttonLabel, null, 60, 50, 1.5f, -16f);

	}

	public void actionBuyStone (ConstItem.ITEM_TYPE type)
	{
		Debug.Log ("buy");
		// buyStone is the stone count for the item, read from ITEM_NUM by enum index; itemType is
		// kept for stoneBuy.
		buyStone = ConstItem.ITEM_NUM [(int)type];

		itemType = type;


		//showSelectCategoryAlertView
		string[] title = new string[]{ "年齢を選択してください", "あなたの年齢によって魔晶弾を買える金額が\r\n異なります。\r\n正しい年齢を選んでください" };
		string[] buttonLabel = new string[]{ "１６歳未満\r\n\r\n1ヶ月\r\n(2,000円まで)", "16~19歳\r\n\r\n1ヶ月\r\n(5,000円まで)", "20歳以上\r\n\r\n制限なし" };
		// The three age buttons map in order to underAge1, underAge and overAge1, which set age 0,
		// 1 and 2 on PurchasesCtr.
		string[] functions = new string[]{ "underAge1", "underAge", "overAge1" };
		AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 40, 40, 1.5f);


	}

	public void actionBtnExpand ()
	{
		Debug.Log ("ItemExpand");

		PlayerEntity player;
		DataCtrl dataCtrl = new DataCtrl ();
		player = dataCtrl.getPlayer ();
		
		// Each expansion costs 5 and adds 5 slots; the message shows, e.g., 20→25 for gunBoxMax
		// 20.
		if (player.stone + player.paidStone >= 5) {
			
			
			string[] title = new string[]{ "銃の所持枠の拡張", "魔晶弾5個を使用して、銃の所持枠を\r\n" + player.gunBoxMax + "→" + (player.gunBoxMax + 5) + "\r\nに拡張しますか？" };
			string[] functions = new string[]{ "expandCancel", "itemExpand" };
			string[] buttonLabel = new string[]{ "戻る", "拡張する" };
			AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 40, 50, 1.5f);
		} else {
			
			string[] title = new string[]{ "魔晶弾が足りません", "購入しますか？" };
			string[] functions = new string[]{ "expandCancel", "actionBtnPurchase" };
			string[] buttonLabel = new string[]{ "いいえ", "はい" };
			AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 60, 50, 1.5f);
			
		}
	}

	public void actionBtnFriendExpand ()
	{
		Debug.Log ("ItemExpand");
		
		PlayerEntity player;
		DataCtrl dataCtrl = new DataCtrl ();
		player = dataCtrl.getPlayer ();
		
		if (player.stone + player.paidStone >= 5) {
			
			
			string[] title = new string[]{ "フレンド枠の拡張", "魔晶弾5個を使用して、フレンド枠を\r\n" + player.friendBoxMax + "→" + (player.friendBoxMax + 5) + "\r\nに拡張しますか？" };
			string[] functions = new string[]{ "expandCancel", "friendExpand" };
			string[] buttonLabel = new string[]{ "戻る", "拡張する" };
			AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 40, 50, 1.5f);
		} else {
			
			string[] title = new string[]{ "魔晶弾が足りません", "購入しますか？" };
			string[] functions = new string[]{ "expandCancel", "actionBtnPurchase" };
			string[] buttonLabel = new string[]{ "いいえ", "はい" };
			AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 60, 50, 1.5f);
			
		}
	}
	
	public void friendExpand ()
	{
		PlayerEntity player = _mGameCtr.getPlayer ();

		// Slots are added first, then 5 is taken from stone, with any shortfall from paidStone.
		// With stone 2 and paidStone 10: usePaidStone 2, stone 0, use 3, paidStone 7, and
		// stoneUsedLog gets (2, 3, 4).
		player.friendBoxMax += 5; 

		int use = 5; //5つ使う
		int useStone = 0;
		int usePaidStone = 0;

		if (use > player.stone) {
			usePaidStone = player.stone;
			use -= player.stone; //使用後の残り数(有料)
			player.stone = 0;
		} else {
			usePaidStone = use;
			player.stone -= use; //使用後の残り数(有料)
			use = 0; //stoneの残り
		}
		
		useStone = use;
		player.paidStone -= use; //使用後の残り数(無料)


		// The flag is reset before boxUpdate so stoneUsedLog waits for this update's
		// CompleteStoneLog callback.
		CompleteStoneItem = false;

		SingletonMonoBehaviour<BGApi_user>.Instance.boxUpdate (player, CompleteStoneLog);

		StartCoroutine(stoneUsedLog(usePaidStone, useStone, 4));

		Debug.Log (player.friendBoxMax.ToString () + ":Gun");
		string[] title = new string[]{ "フレンド枠の拡張", "拡張しました。" };
		string[] buttonLabel = new string[]{ "OK" };
		AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, null, 40, 50, 1.5f);
	}

	bool CompleteStoneItem = false;
	/// <summary>
	/// Yields one frame at a time until CompleteStoneLog sets the flag, then clears it and records
	/// the consumption. The first argument is the amount taken from stone, the second from
	/// paidStone; type is 3 for gun slots and 4 for friend slots.
	/// </summary>
	IEnumerator stoneUsedLog (int stone, int paidStone, int type)
	{
		while (!CompleteStoneItem) yield return null;
		CompleteStoneItem = false;
		SingletonMonoBehaviour<BGApi_purchase>.Instance.addStoneConsumptionRecord (1, type, stone, paidStone, null);
	}

	public void CompleteStoneLog (IDictionary idic)
	{
		CompleteStoneItem = true;
	}

	public void itemExpand ()
	{
		PlayerEntity player = _mGameCtr.getPlayer ();
		// Same split as friendExpand: use holds the amount taken from stone, and use2 holds the
		// rest taken from paidStone.
		player.gunBoxMax += 5; 
		
		int useStone = 0;
		int use = 0;
		
		int use2 = 5; //5つ使う
		if (use2 > player.stone) {
			use = player.stone;
			use2 -= player.stone; //使用後の残り数(有料)
			player.stone = 0;
		} else {
			use = use2;
			player.stone -= use2; //使用後の残り数(有料)
			use2 = 0; //stoneの残り
		}
		
		useStone = use2;
		player.paidStone -= use2; //使用後の残り数(無料)

		CompleteStoneItem = false;
		
		SingletonMonoBehaviour<BGApi_user>.Instance.boxUpdate (player, CompleteStoneLog);

		StartCoroutine(stoneUsedLog(use, useStone, 3));

		Debug.Log (player.gunBoxMax.ToString () + ":Gun");
		string[] title = new string[]{ "銃の所持枠の拡張", "拡張しました。" };
		string[] buttonLabel = new string[]{ "OK" };
		AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, null, 40, 50, 1.5f);
	}


	public void EndPurchasesCallBack ()
	{
		Debug.Log ("EndCallBack");
	}

	public void ItemMakeList ()
	{
		// Each call hides the main buttons and instantiates a fresh list under this menu at its
		// local origin.
		ShopMainButton.SetActive (false);
		_ListButton = Instantiate (ShopListButton) as GameObject;
		_ListButton.transform.parent = this.transform;
		_ListButton.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
	}

	public void overAge1 ()
	{
		PurchasesCtr.Instance.setAge (2);
		
		overAge ();

		// On this path buyFlg is cleared as soon as the confirmation opens; the underAge paths
		// reach overAge without clearing it here.
		ShopItemList.buyFlg = false;
	}

	public void overAge ()
	{
		string[] title = new string[]{ "魔晶弾の購入", "魔晶弾を" + buyStone + "購入します。" };
		string[] functions = new string[]{ "cancelBuy", "stoneBuy" };
		string[] buttonLabel = new string[]{ "いいえ", "はい" };
		AlertViewCtrl.Instance.OpenViewTitle (title, this.gameObject, buttonLabel, functions, 60, 50, 1.5f);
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

	public void cancelBuy ()
	{
		ShopItemList.buyFlg = false;
	}

	public void stoneBuy ()
	{
		// Buys the item chosen in actionBuyStone, so that call must come first.
		PurchasesCtr.Instance.Purchases (itemType);
	}

	public void fadeOutView ()
	{
		for (int i = 0; i < _fadeInRight.Length; i++) {
			// Mirrors fadeInView: MoveTo sends each panel back out to x = ±13 with the same 0.1 s
			// stagger.
			iTween.MoveTo (_fadeInRight [i], iTween.Hash ("x", 13f, "time", (float)0.4, "delay", (float)0.1 * i, "easetype", iTween.EaseType.easeOutQuad, "ignoretimescale", true));
			iTween.FadeFrom (_fadeInRight [i], iTween.Hash ("time", 0f, "delay", 0.2f, "ignoretimescale", true));
		}
		for (int i = 0; i < _fadeInLeft.Length; i++) {
			iTween.MoveTo (_fadeInLeft [i], iTween.Hash ("x", -13f, "time", (float)0.4, "delay", (float)0.1 * i, "easetype", iTween.EaseType.easeOutQuad, "ignoretimescale", true));
			iTween.FadeFrom (_fadeInLeft [i], iTween.Hash ("time", 0f, "delay", 0.2f, "ignoretimescale", true));
		}
	}
}
