/*
 * Runs the gacha menu screen: it slides its panels in and out with iTween, asks for confirmation
 * of the point, gun and costume draws, and charges the player once a draw's data is ready. A
 * button handler sets GachaType and the cost fields, then opens an AlertViewCtrl dialog whose
 * button names (completeStartGacha, cancelNormalGacha, ActionShop) match methods on this
 * component. completeStartGacha spawns a GachaSingleCtrl and raises startGachaFlg. Update then
 * polls that instance, deducts stones or friend points from the GameCtrl player and saves them,
 * and the save callback OnCompletePlayerUpdate reveals the draw and closes the loading UI. The
 * tutorial branches dereference mMainCtrl, so setMainCtrl has to be called first.
 */
using UnityEngine;
using System.Collections;

public class GachaMenuCtrl : MonoBehaviour {

	public GameObject[] _fadeInRight;
	public GameObject[] _fadeInLeft;
	public GameObject _Single;

	/// <summary>
	/// Each button handler sets this: 0 for the point draw, 1 for the stone gun draw, 2 for the
	/// event button and 3 for the costume draw. StartSingleGacha copies it into the spawned draw,
	/// and value 3 also skips the item-list check in completeStartGacha.
	/// </summary>
	public int GachaType = 0;			//ガチャ種類  0はノーマル  1はレア  2は期限限定

	private Sc03HomeViewCtrl mMainCtrl;
	private GachaSingleCtrl mGachaSingleCtrl;

	public GameObject _Header;
	public GameObject _GachaDescription;
	private GameObject mHeader;
	private bool mActiveDialogFlag;

	public TextMesh _FriendPoint;

	private GameObject mSingle;

	/// <summary>
	/// StartSingleGacha raises this flag. While it is set, Update polls mGachaSingleCtrl every
	/// frame, and Update clears it once the draw reports its data complete.
	/// </summary>
	public bool startGachaFlg;					//次にくるスクリプトProcessGachaControllで初期化する
	public GameObject Normal;
	/// <summary>
	/// This is the cost of the pending draw, set by the button handlers. Update reduces it in place
	/// while charging free stone first and paidStone second.
	/// </summary>
	private int useStone  = 0;
	private int useFriendPoint = 0;

	public SpriteRenderer CostumeGachaSprite;
	public SpriteRenderer NormalGunGachaSprite;
	public SpriteRenderer RareGunGachaSprite;

	//ガチャのフェードスピード
	private float fadeSpeed = 0.4f;
	private GameCtrl mGameCtrl;

	/// <summary>
	/// This is the handshake between CompletePurchasesLog and saveStoneLog: the callback sets it,
	/// and the coroutine waits for it and then resets it.
	/// </summary>
	private bool LogComplete;

	// Use this for initialization
	private void Start () {

		CostumeGachaSprite.sprite = GameCtrl.GetInstance().CostumeGachaSprite;
		NormalGunGachaSprite.sprite = GameCtrl.GetInstance().NormalGunGachaSprite;	
		RareGunGachaSprite.sprite = GameCtrl.GetInstance().RareGunGachaSprite;
		fadeInView();
		if (_FriendPoint != null) {
			_FriendPoint.text = GameCtrl.GetInstance().getPlayer().friendPoint.ToString();
			// Parenting the label to Normal makes it follow that object's transform.
			_FriendPoint.gameObject.transform.parent = Normal.transform;
		}
		mGameCtrl = GameCtrl.GetInstance();
		if (mGameCtrl._IsTutorial){
			// In these two tutorial scenes, opening the menu advances the tutorial; the costume
			// step waits 0.4 s.
			if(mMainCtrl.mTutorialManager.mScene == "gachaTryCostume"){
				mMainCtrl.goOnTutorialInSeconds(.4f);
			}
			if(mMainCtrl.mTutorialManager.mScene == "gachaCompleteGetMenu"){
				mMainCtrl.goOnTutorial();
			}
		}
	}
	
	/// <summary>
	/// The header is given this object as _callObj, and actionBackBtn destroys it.
	/// </summary>
	public void setMainCtrl(GameObject pObj) {
		mMainCtrl = pObj.GetComponent<Sc03HomeViewCtrl>();

		mHeader = Instantiate(_Header) as GameObject;
		mHeader.transform.parent = gameObject.transform;
		mHeader.GetComponent<MenuHeaderScript>()._callObj = base.gameObject;
	}

	public void fadeInView(){
		for(int i = 0; i < _fadeInRight.Length; i++){
			// MoveFrom starts each element at x = 13 and animates it back to its placed position.
			// The 0.1*i delay staggers the elements, so the fourth one (i = 3) starts 0.3 s late
			// while it fades in from alpha 0.
			iTween.MoveFrom(_fadeInRight[i], iTween.Hash("x", 13f, "time", 0.4f, "delay", 0.1f*i, "easetype", iTween.EaseType.easeOutQuad));
			iTween.FadeFrom(_fadeInRight[i], 0.0f, 0.2f);
		}

		for(int i = 0; i < _fadeInLeft.Length; i++){
			iTween.MoveFrom(_fadeInLeft[i], iTween.Hash("x", -13f, "time", 0.4f, "delay", 0.1f*i, "easetype", iTween.EaseType.easeOutQuad));
			iTween.FadeFrom(_fadeInLeft[i], 0.0f, 0.2f);
		}
	}

	public void fadeOutView(){
		for(int i = 0; i < _fadeInRight.Length; i++){
			// This mirrors fadeInView with MoveTo and FadeTo, so the panels end off-screen at x =
			// 13 or x = -13 and fully transparent.
			iTween.MoveTo(_fadeInRight[i], iTween.Hash("x", 13f, "time", 0.4f, "delay", 0.1f*i, "easetype", iTween.EaseType.easeOutQuad));
			iTween.FadeTo(_fadeInRight[i], 0.0f, 0.2f);
		}

		for(int i = 0; i < _fadeInLeft.Length; i++){
			iTween.MoveTo(_fadeInLeft[i], iTween.Hash("x", -13f, "time", 0.4f, "delay", 0.1f*i, "easetype", iTween.EaseType.easeOutQuad));
			iTween.FadeTo(_fadeInLeft[i], 0.0f, 0.2f);
		}
	}

	public void fadeInGachaView(){
		Debug.Log("fadeInGachaView");
		int n = base.transform.childCount;
		for(int i = 0; i < n; i++) {
			// The banner moves out to x = -31, and every other child moves to x = 3.5.
			if(base.transform.GetChild(i).gameObject.name == "gacha_banner"){
				iTween.MoveTo(base.transform.GetChild(i).gameObject, iTween.Hash("x", -31f, "time", fadeSpeed, "easetype", iTween.EaseType.easeOutQuad));
			}else{
				iTween.MoveTo(base.transform.GetChild(i).gameObject, iTween.Hash("x", 3.5f, "time", fadeSpeed, "easetype", iTween.EaseType.easeOutQuad));
			}
		}
	}

	public void Update() {
		// The label is rewritten every frame, so it reflects the deductions made below.
		if (_FriendPoint != null) {
						_FriendPoint.text = GameCtrl.GetInstance().getPlayer().friendPoint.ToString();
				}
		if(startGachaFlg ){
			int payLog = 0;
			int paidLog = 0;

			// Nothing happens until the spawned draw sets CompleteGachaData. The flag is cleared
			// first so that the charge runs only once per draw.
			if(mGachaSingleCtrl.CompleteGachaData){
			startGachaFlg = false;
				if(GameCtrl.GetInstance()._IsTutorial){
					// These tutorial scenes skip payment entirely and go straight to revealing the
					// draw.
					if( mMainCtrl.mTutorialManager.mScene == "gachaTryCostumeConfirm" || mMainCtrl.mTutorialManager.mScene == "gachaTryCostumeComplete" || mMainCtrl.mTutorialManager.mScene == "gachaTryCostumeBack"){
						OnCompletePlayerUpdate(null);
						return;
					}
				}

				PlayerEntity tmpPlayer = GameCtrl.GetInstance().getPlayer();

				// Free stone is spent first. Example: with a cost of 15, stone 10 and paidStone
				// 20, the result is payLog 10, stone 0 and 5 left for paidLog, so paidStone
				// becomes 15. With stone 20 instead, stone becomes 5, paidLog is 0 and paidStone
				// is unchanged.
				if(useStone > 0){
					int purchasedStone=0;
					if(useStone > tmpPlayer.stone){ 
						payLog = tmpPlayer.stone;
						purchasedStone = tmpPlayer.stone;
						tmpPlayer.stone = 0;
						useStone -= purchasedStone;

					}else{
						payLog = useStone;
						tmpPlayer.stone -= useStone;
						useStone = 0;
					}
					paidLog = useStone;
					tmpPlayer.paidStone -= useStone;
					// paidStone is clamped at zero so it never goes negative.
					if( tmpPlayer.paidStone < 0){
						tmpPlayer.paidStone = 0;
					}

					LogComplete = false;
					// The record's callback sets LogComplete, and saveStoneLog waits for that
					// before saving the player.
					BGApi_purchase.Instance.addStoneConsumptionRecord(1, 2, payLog, paidLog,
					                                                  this.CompletePurchasesLog);

					StartCoroutine( saveStoneLog(tmpPlayer) );

				} else {

					// The point draw clamps at zero and saves immediately, without a consumption
					// record.
					tmpPlayer.friendPoint -= useFriendPoint;

					if (tmpPlayer.friendPoint < 0) {
						tmpPlayer.friendPoint = 0;
					}

					BGApi_user.Instance.updateUserParamData(tmpPlayer, OnCompletePlayerUpdate);

				}
			}
		}

	}

	/// <summary>
	/// The coroutine polls once per frame until the consumption record is acknowledged, so the
	/// user-data save always follows the log. If the callback never fires, it waits forever and
	/// OnCompletePlayerUpdate is never reached.
	/// </summary>
	IEnumerator saveStoneLog(PlayerEntity mPlayer)
	{

		while(!LogComplete){
			yield return null;
		}
		LogComplete = false;
		BGApi_user.Instance.updateUserData(mPlayer, OnCompletePlayerUpdate);

		yield break;
	}

	private void CompletePurchasesLog(System.Collections.IDictionary idic)
	{
		LogComplete = true;
	}

	/// <summary>
	/// This is the save callback; the dictionary it receives is ignored. It shows the draw view
	/// that StartSingleGacha hid and closes the network window that StartSingleGacha opened.
	/// </summary>
	public void OnCompletePlayerUpdate(System.Collections.IDictionary idic) {

		mGachaSingleCtrl.ViewGacha.SetActive(true);

		AlertViewCtrl.Instance.CloseWindow();

		// Stop the small loading spinner too
		GameCtrl.GetInstance()._smallLoadingCtrl.stopBlinkAction();

	}

	/// <summary>
	/// Every direct child is deactivated, including any spawned GachaSingle.
	/// </summary>
	public void fadeOutGachaView(){
		int n = base.transform.childCount;
		for(int i = 0; i < n; i++) {
			base.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	public void setBtnInactive(){
		int n = base.transform.childCount;
		for(int i = 0; i < n; i++) {
			if(base.transform.GetChild(i).gameObject.name != "GachaBackground" && base.transform.GetChild(i).gameObject.name != "TitleBar" && base.transform.GetChild(i).gameObject.name != "gacha_banner"){
			}
		}
	}

	public void setBtnActive(){
		int n = base.transform.childCount;
		for(int i = 0; i < n; i++) {
			// A child named GachaDialog is hidden here.
			if(base.transform.GetChild(i).gameObject.name == "GachaDialog"){
				base.transform.GetChild(i).gameObject.SetActive(false);
			}
			else if(base.transform.GetChild(i).gameObject.name != "GachaBackground" && base.transform.GetChild(i).gameObject.name != "TitleBar"){
			}
		}
	}

	public void actionBackBtn(){
		// During the tutorial, the back button is ignored while a scene is set and no tutorial
		// window is showing. The draw buttons use the same guard.
		if (mGameCtrl._IsTutorial && !mMainCtrl.mTutorialManager.isShowingWindow && !string.IsNullOrEmpty(mMainCtrl.mTutorialManager.mScene)){return;}
		mMainCtrl.menuUiFadeIn();
		mMainCtrl.actionBtnMenuHome(gameObject);
		// The header was created in setMainCtrl, so it is destroyed here together with the menu.
		Destroy(mHeader);
	}

	// This opens the "Policy" Dialog
	public void actionBtnGachaDescription(){
		if (mGameCtrl._IsTutorial){return;}
		LineBreak lineBreaker = new LineBreak();
		
		DataCtrl dataCtrl = new DataCtrl();
		// Element 1 is the body text. CR and LF are stripped so that only the <BR> markers produce
		// line breaks.
		string[] policy = dataCtrl.GetPolicyMessage(1);
		
		policy[1] = policy[1].Replace("\r", string.Empty);
		policy[1] = policy[1].Replace("\n", string.Empty);
		
		int count = lineBreaker.countLines(policy[1], "<BR>");
		Debug.Log("count:" + count);
		float maxRange = 0;
		// Eight or more lines give the window a scroll range of half a unit per line, so 10 lines
		// give 5. Fewer lines leave the range at 0.
		if(count >= 8){
			maxRange = count*0.5f;
			Debug.Log("maxRange:" + maxRange);
		}
		string policyText = policy[1].Replace("<BR>", "\n");
		policy[1] = policyText;
		
		GameObject window = Instantiate(_GachaDescription) as GameObject;
		window.name = "GachaDescriptionWindow";
		window.transform.parent = this.transform;
		// SendMessage passes the whole array as one argument to setHelpWindow.
		window.SendMessage("setHelpWindow", policy);
		window.GetComponent<menuWindowCtrl>().setMaxRange(maxRange);
	}

	//点数ガチャ
	public void actionBtnNormal(GameObject pObject) {
		if (mGameCtrl._IsTutorial && !mMainCtrl.mTutorialManager.isShowingWindow && !string.IsNullOrEmpty(mMainCtrl.mTutorialManager.mScene)){return;}
		// The balance is checked against DataCtrl's player, but the charge in Update uses
		// GameCtrl's player.
		GachaType = 0;
		PlayerEntity player;
		DataCtrl dataCtrl = new DataCtrl();
		player = dataCtrl.getPlayer();

		setBtnInactive();

		useStone  = 0;
		useFriendPoint = 100;

		if (GameCtrl.GetInstance()._IsTutorial && !string.IsNullOrEmpty(mMainCtrl.mTutorialManager.mScene)){
			// Moving the tutorial to the confirm step lets the next check open the dialog in the
			// same call.
			if(mMainCtrl.mTutorialManager.mScene == "gachaTryGun"){
				mMainCtrl.mTutorialManager.mScene = "gachaTryGunConfirm";
			}
			if(mMainCtrl.mTutorialManager.mScene == "gachaTryGunConfirm"){
				string[] message = {"ポイントガチャ", "ポイントガチャを回しますか？"};
				string[] btnObj = { "cancelNormalGacha", "completeStartGacha"};
				string[] btnText = { "戻る", "回す" };
				AlertViewCtrl.Instance.OpenViewTitle(message, gameObject, btnText, btnObj, 60, 45, 1.5f);
				mMainCtrl.goOnTutorialInSeconds(.3f);
			}
		}else if(player.friendPoint >= 100){
			string[] message = {"ポイントガチャ", "フレンドポイント" + useFriendPoint + "Pt\r\n使用して銃を獲得"};
			string[] btnObj = { "cancelNormalGacha", "completeStartGacha"};
			string[] btnText = { "戻る", "回す" };
			AlertViewCtrl.Instance.OpenViewTitle(message, gameObject, btnText, btnObj, 40, 45, 1.5f);
		}else{
			
			string[] mesage = {"ポイントが足りません", "ミッションでフレンドポイントをためましょう。\r\n\r\nフレンド申請や承認をしてフレンドを増やすと\r\n効率よくポイントをためられます。"};
			string[] btn = { "OK" };
			string[] btnAction = { "cancelNormalGacha" };
			AlertViewCtrl.Instance.OpenViewTitle(mesage, gameObject, btn, btnAction, 40, 45, 1.5f);
		}
	}

	public void completeStartGacha(){
		DataCtrl dCtrl = new DataCtrl();
		// When checkItemList returns false, OverItemView is opened instead of a draw. The costume
		// draw skips this check.
		if(dCtrl.checkItemList() || GachaType == 3){
			int n = base.transform.childCount;
			for(int i = 0; i < n; i++) {
				// Any earlier GachaSingle instance is hidden before a new one is spawned.
				if(base.transform.GetChild(i).gameObject.name == "GachaSingle"){
					base.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
			StartSingleGacha();
		}else{
			AlertViewCtrl.Instance.OverItemView();
		}

	}
	
	//魔晶弾ガチャ
	public void actionBtnRare(GameObject pObject) {
		if (mGameCtrl._IsTutorial && !mMainCtrl.mTutorialManager.isShowingWindow && !string.IsNullOrEmpty(mMainCtrl.mTutorialManager.mScene)){return;}
		GachaType = 1;
		Debug.Log("MENU:" + pObject.name);
		setBtnInactive();

		useStone = 15;
		useFriendPoint = 0;

		PlayerEntity player;
		DataCtrl dataCtrl = new DataCtrl();
		player = dataCtrl.getPlayer();

		setBtnInactive();

		// Free and paid stones together must cover the cost of 15.
		if(player.stone + player.paidStone >= 15){
			string[] message = {"銃ガチャ", "魔晶弾" + useStone + "個使用して銃を獲得"};
			string[] btnObj = { "cancelNormalGacha", "completeStartGacha"};
			string[] btnText = { "戻る", "回す" };
			AlertViewCtrl.Instance.OpenViewTitle(message, gameObject, btnText, btnObj, 60, 45, 1.5f);
		}else{
			string[] message = {"魔晶弾が足りません", "購入しますか？"};
			string[] btnText = { "購入しない", "購入する" };
			string[] btnAction = { "cancelNormalGacha", "ActionShop" };
			AlertViewCtrl.Instance.OpenViewTitle(message, gameObject, btnText, btnAction, 60, 45, 1.5f);
		}
	}

	public void ActionShop() {

		// The home scene object is found by name, and the shop request is delivered to it through
		// SendMessage.
		GameObject.Find("Sc03Home").SendMessage("actionGoShop", gameObject);

	}

	public void actionBtnRareCos(GameObject pObject) {
		if (mGameCtrl._IsTutorial && !mMainCtrl.mTutorialManager.isShowingWindow && !string.IsNullOrEmpty(mMainCtrl.mTutorialManager.mScene)){return;}
		GachaType = 3;

		Debug.Log("MENU:" + pObject.name);
		setBtnInactive();

		useStone = 25;
		useFriendPoint = 0;

		PlayerEntity player;
		DataCtrl dataCtrl = new DataCtrl();
		player = dataCtrl.getPlayer();
		setBtnInactive();
		AlertViewCtrl.Instance.closeTutorial();
		// At the tutorial confirm step, the dialog opens without a balance check.
		if(GameCtrl.GetInstance()._IsTutorial && mMainCtrl.mTutorialManager.mScene == "gachaTryCostumeConfirm"){
			string[] message = {"衣装ガチャ", "衣装を獲得"};
			string[] btnObj = { "cancelNormalGacha", "completeStartGacha"};
			string[] btnText = { "戻る", "回す" };
			AlertViewCtrl.Instance.OpenViewTitle(message, gameObject, btnText, btnObj, 60, 45, 1.5f);
			mMainCtrl.goOnTutorialInSeconds(.3f);
		}else if(player.stone + player.paidStone >= 25){
			string[] message = {"衣装ガチャ", "魔晶弾" + useStone + "個使用して衣装を獲得"};
			string[] btnObj = { "cancelNormalGacha", "completeStartGacha"};
			string[] btnText = { "戻る", "回す" };
			AlertViewCtrl.Instance.OpenViewTitle(message, gameObject, btnText, btnObj, 60, 45, 1.5f);
		}else{
			string[] message = {"魔晶弾が足りません", "購入しますか？"};
			string[] btnText = { "購入しない", "購入する" };
			string[] btnAction = { "cancelNormalGacha", "ActionShop" };
			AlertViewCtrl.Instance.OpenViewTitle(message, gameObject, btnText, btnAction, 60, 45, 1.5f);
		}
	}

	public void actionBtnEvent(GameObject pObject) {
		// This only records the type and opens no dialog.
		GachaType = 2;

		Debug.Log("MENU:" + pObject.name);
		setBtnInactive();
	}

	public void actionBtnHome(GameObject pObject) {
		Debug.Log("MENU:" + pObject.name);
		mMainCtrl.backHome();
	}

	public void actionBtnOK(GameObject pObject) {
		Debug.Log("MENU: " + pObject.name);
		int n = base.transform.childCount;
		for(int i = 0; i < n; i++) {
			if(base.transform.GetChild(i).gameObject.name == "GachaSingle"){
				base.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		// The spawned draw is hidden and the menu children slide back into place.
		fadeInGachaView();
	}

	public void StartSingleGacha() {
		// The steps run in this order for a reason. The draw view stays hidden until payment is
		// saved, type is set before setGachaPreparation reads it, and startGachaFlg is raised
		// last, after mGachaSingleCtrl is assigned, so Update never polls a missing instance.
		mActiveDialogFlag = false;

		fadeOutView();

		// Start the small loading spinner too
		GameCtrl.GetInstance()._smallLoadingCtrl.startBlinkAction();

		AlertViewCtrl.Instance.OpenNetWorkWindw();


		mSingle = Instantiate(_Single) as GameObject;
		mGachaSingleCtrl = mSingle.GetComponent<GachaSingleCtrl>();
		mGachaSingleCtrl.type = GachaType;
		mGachaSingleCtrl.setGachaPreparation();
		mGachaSingleCtrl.ViewGacha.SetActive(false);
		mSingle.name = _Single.name;
		mSingle.transform.parent = base.transform;
		// Moving z by -1 places the spawned draw in front of the menu.
		mSingle.transform.Translate(0, 0, -1);
		mGachaSingleCtrl.setMainCtrl(base.gameObject);

		startGachaFlg = true;
	}
}
