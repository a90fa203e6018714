/*
 * Drives a single modal dialog that persists across scene loads. Open methods fill the message
 * TextMeshes, show and place up to three buttons, size the window pieces, and turn on the backdrop
 * and input-blocking collider. Dialogs with buttons store a receiver in callBackObj and method
 * names in CallMethod. Each action handler first calls CloseWindow, which restores the default
 * two-button layout but leaves both of those untouched, and then SendMessages the stored name to
 * the receiver. Status windows hide every button, so they stay up until code calls CloseWindow.
 * Most open methods raise ViewFlg, and only CloseWindow clears it.
 */
using UnityEngine;

public class AlertViewCtrl : MonoBehaviour
{
	/// <summary>
	/// Receiver of the button handlers' SendMessage calls. Every method that takes a callback
	/// overwrites it, and OpenView sets it to null when none is passed. CloseWindow never clears
	/// it.
	/// </summary>
	GameObject callBackObj;
	public GameObject BackObj;
	/// <summary>
	/// The back colider.
	/// </summary>
	public GameObject BackColider;
	public TextMesh[] messageText;
	public TextMesh[] ButtonName;
	public GameObject[] Button;
	public GameObject TitleBack;
	public Sprite[] buttonSprite;
	/// <summary>
	/// SpriteRenderers parallel to Button, allocated in Awake and fetched lazily the first time a
	/// layout needs each one.
	/// </summary>
	SpriteRenderer[] _buttonImage;
	public GameObject WindowRight;
	public GameObject WindowLeft;
	public GameObject WindowCenter;
	public GameObject CenterList;
	public Camera alertCamera;
	int fontsize;
	public BmpFontNum CoinNum;
	public GameObject BuyWindow;
	public TextMesh SellNum;
	/// <summary>
	/// True while a dialog or status window is open. DatabaseUpdateWindow leaves it unchanged.
	/// </summary>
	public bool ViewFlg = false;
	public BmpFontNum GunUnionCostNum;
	public GameObject UnionConfirmWindow;
	public GameObject HasRareAlert;


	public GameObject _alertCamera;

	public static bool testFlg = false;

	public GameObject LoginBonusWindow;

	/// <summary>
	/// Method names sent by the handlers: slot 0 by actionNoButton, slot 1 by actionYesButton, slot
	/// 2 by actionEtcButton. Slots keep their old names until overwritten. For example, OpenView
	/// given one name replaces only slot 0 and leaves slot 1 from an earlier dialog.
	/// </summary>
	string[] CallMethod = new string[3];
	
	
	protected static AlertViewCtrl instance = null;
	/// <summary>
	/// Finds the scene instance on first use and caches it. If none exists it logs an error and
	/// returns null, and it searches again on the next access.
	/// </summary>
	public static AlertViewCtrl Instance
	{ 
		get {
			if (instance == null) {
				instance = (AlertViewCtrl)FindObjectOfType (typeof(AlertViewCtrl));
				
				if (instance == null) {
					Debug.LogError ("PurchasesCtr Instance Error");
				}
			}
			return instance;
		} 
	}
	

	void Awake ()
	{
		// Sets the standard 570 center width that matches side pieces at ±5.
		WindowCenter.transform.localScale = new Vector3 (570f, 1f, 1f);
		TitleBack.SetActive (false);
		_buttonImage = new SpriteRenderer[Button.Length];
		// Keeps the dialog alive across scene loads. CloseWindow then hides it and resets every
		// piece to the default layout. If no GameCtrl exists yet, closeTutorial returns at once.
		DontDestroyOnLoad (gameObject);
		CloseWindow ();
	}

	/// <summary>
	/// Opens the net work windw.
	/// </summary>
	public void OpenNetWorkWindw ()
	{
		// Turns on only the input-blocking collider, with no window, text or buttons.
		BackColider.SetActive (true);
		ViewFlg = true;
	}

	public void ErrorOpenMessage (string[] message, GameObject callObj = null, string[] _button = null, string[] _methodName = null, int fontsize = 40, int buttonFontSize = 45, float messagePos = 1.5f)
	{
		TitleBack.SetActive (true);
		TitleBack.transform.localPosition = new Vector3 (0, 2f, -8f);
		// After OpenView picks each button's x and y, both first buttons are forced to z -16
		// whatever the layout.
		OpenView (message, callObj, _button, _methodName, fontsize, buttonFontSize, messagePos, -16);
		Button [0].transform.localPosition = new Vector3 (Button [0].transform.localPosition.x, Button [0].transform.localPosition.y, -16f);
		Button [1].transform.localPosition = new Vector3 (Button [1].transform.localPosition.x, Button [1].transform.localPosition.y, -16f);

		ViewFlg = true;
	}


	/// <summary>
	/// Opens the result net work windw.
	/// </summary>
	public void OpenResultNetWorkWindw ()
	{
		// Shows a status text with every button hidden, so the user cannot dismiss it. The text
		// keeps its previous position.
		messageText [2].text = "通信中";
		messageText [2].fontSize = 60;
		for (int i = 0; i < Button.Length; i++) {
			Button [i].SetActive (false);
		}
		// Standard-width layout: side pieces at x ±5 paired with center scale 570. The
		// three-button layout in OpenView uses ±6.6 and 770.
		WindowRight.transform.localPosition = new Vector3 (5, 0, -7f);	
		WindowLeft.transform.localPosition = new Vector3 (-5, 0, -7f);	
		WindowCenter.transform.localScale = new Vector3 (570, 1, 1);
		BackColider.SetActive (true);
		BackObj.SetActive (true);
		ViewFlg = true;
	}
	public void OpenLoginWindow ()
	{
		// Same status-only layout as the window above, with the text moved to y 0.5.
		messageText [2].text = "ログイン成功しました。";
		messageText [2].fontSize = 70;
		messageText [2].transform.localPosition = new Vector3 (0, 0.5f, -8);
		for (int i = 0; i < Button.Length; i++) {
			Button [i].SetActive (false);
		}
		WindowRight.transform.localPosition = new Vector3 (5, 0, -7f);	
		WindowLeft.transform.localPosition = new Vector3 (-5, 0, -7f);	
		WindowCenter.transform.localScale = new Vector3 (570, 1, 1);
		BackColider.SetActive (true);
		BackObj.SetActive (true);
		ViewFlg = true;
	}

	/// <summary>
	/// Opens the purchases window.
	/// </summary>
	public void OpenPurchasesWindow ()
	{
		// Status-only layout with the text raised to y 1, keeping its x and z.
		messageText [2].text = "購入中";
		messageText [2].fontSize = 80;
		messageText [2].transform.localPosition = new Vector3 (messageText [2].transform.localPosition.x, 1f, messageText [2].transform.localPosition.z);
		for (int i = 0; i < Button.Length; i++) {
			Button [i].SetActive (false);
		}
		WindowRight.transform.localPosition = new Vector3 (5, 0, -7f);	
		WindowLeft.transform.localPosition = new Vector3 (-5, 0, -7f);	
		WindowCenter.transform.localScale = new Vector3 (570, 1, 1);
		BackColider.SetActive (true);
		BackObj.SetActive (true);
		ViewFlg = true;
	}
	public void startPurchasesWindow ()
	{
		// Same layout as OpenPurchasesWindow, differing only in the status text.
		messageText [2].text = "購入履歴確認中";
		messageText [2].fontSize = 80;
		messageText [2].transform.localPosition = new Vector3 (messageText [2].transform.localPosition.x, 1f, messageText [2].transform.localPosition.z);
		for (int i = 0; i < Button.Length; i++) {
			Button [i].SetActive (false);
		}
		WindowRight.transform.localPosition = new Vector3 (5, 0, -7f);	
		WindowLeft.transform.localPosition = new Vector3 (-5, 0, -7f);	
		WindowCenter.transform.localScale = new Vector3 (570, 1, 1);
		BackColider.SetActive (true);
		BackObj.SetActive (true);
		ViewFlg = true;
	}

	/// <summary>
	/// Opens the gun parts composition window.
	/// </summary>
	/// <param name="callBack">Call back.</param>
	/// <param name="coinToSpend">Coins to spend.</param>
	/// <param name="hasRare">Whether a rare gun is included.</param>
	public void OpenGunUnionConfirmWindow (GameObject callBack, int coinToSpend, bool hasRare)
	{
		// Confirmation that shows the coin cost. actionYesButton sends unionComplete and
		// actionNoButton sends unionCancel to callBack.
		UnionConfirmWindow.SetActive (true);
		callBackObj = callBack;
		GunUnionCostNum.ChangeNum (coinToSpend);
		Button [0].transform.localPosition = new Vector3 (-2, -2f, -16);
		Button [1].transform.localPosition = new Vector3 (2, -2f, -16);
		messageText [0].text = string.Empty;
		messageText [1].text = string.Empty;
		messageText [2].text = "合成を行います。";
		// With a rare item, three extra line breaks push the closing question three lines lower
		// while HasRareAlert is shown.
		if (hasRare) {
			HasRareAlert.SetActive (true);
			messageText [2].text += "\r\n\r\n\r\n";
		} else {
			HasRareAlert.SetActive (false);
		}
		messageText [2].text += "よろしいですか？";
		messageText [2].fontSize = 50;
		messageText [2].transform.localPosition = new Vector3 (0, 2.5f, -9f);
		CallMethod [0] = "unionCancel";
		CallMethod [1] = "unionComplete";
		// Button 0 gets sprite 0 and button 1 gets sprite 1, so the two buttons look different.
		for (int i = 0; i < 2; i++) {
			if (_buttonImage [i] == null) {
				_buttonImage [i] = Button [i].GetComponent<SpriteRenderer> ();
			}
			_buttonImage [i].sprite = buttonSprite [i];
		}
		CenterList.transform.localPosition = new Vector3 (0, 0f, 0);
		WindowRight.transform.localPosition = new Vector3 (5f, 0, -7f);	
		WindowLeft.transform.localPosition = new Vector3 (-5f, 0, -7f);
		BackColider.SetActive (true);	
		BackObj.SetActive (true);
		ViewFlg = true;

	}
	
	/// <summary>
	/// Opens the sell window.
	/// </summary>
	/// <param name="callBack">Call back.</param>
	/// <param name="num">Number.</param>
	/// <param name="price">Price.</param>
	public void OpenSellWindow (GameObject callBack, int num, int price)
	{
		// Same pattern as the union confirmation: num shows in SellNum and price in CoinNum. Slot
		// 0 names sellCancel and slot 1 names sellComplete.
		BuyWindow.SetActive (true);
		callBackObj = callBack;
		CoinNum.ChangeNum (price);
		SellNum.text = num.ToString ();
		Button [0].transform.localPosition = new Vector3 (-2, -2f, -16);
		Button [1].transform.localPosition = new Vector3 (2, -2f, -16);
		messageText [0].text = string.Empty;
		messageText [1].text = string.Empty;
		messageText [2].text = "選択した銃を売却します。 \r\nよろしいですか？";
		messageText [2].fontSize = 50;
		messageText [2].transform.localPosition = new Vector3 (0, 2.5f, -8f);
		CallMethod [0] = "sellCancel";
		CallMethod [1] = "sellComplete";
		for (int i = 0; i < 2; i++) {
			if (_buttonImage [i] == null) {
				_buttonImage [i] = Button [i].GetComponent<SpriteRenderer> ();
			}
			_buttonImage [i].sprite = buttonSprite [i];
		}
		WindowRight.transform.localPosition = new Vector3 (5f, 0, -7f);	
		WindowLeft.transform.localPosition = new Vector3 (-5f, 0, -7f);
		BackColider.SetActive (true);	
		BackObj.SetActive (true);
		ViewFlg = true;
	}

	public void OpenLogInBonusView (GameObject callBack, int totalDay = 0, int weeklyDay = 0,
	                                PresentEntity pPresentTotalLogin = null, PresentEntity pPresentWeeklyLogin = null)
	{
		LoginBonusWindow.SetActive (true);
		callBackObj = callBack;
		// Fills the heading and sub-line and clears the body text.
		messageText [0].text = "ログインボーナス！";
		messageText [1].text = "毎日ログインしてアイテムをゲットしよう♪";
		messageText [2].text = string.Empty;


		DataCtrl _dataCtrl = new DataCtrl ();
		// Only slot 0 is set, so actionNoButton sends OK to callBack. Slots 1 and 2 keep whatever
		// an earlier dialog stored.
		CallMethod [0] = "OK";
		ViewFlg = true;

	}
	public void OverItemView ()
	{
		string[] message = new string[] { "所持銃がいっぱい",
              "・合成から銃を合成\r\n・メニュー＞銃一覧から銃を売却\r\n・ショップ＞銃の所持枠を拡張\r\nのいずれかを行って銃の数を減らしてください。" };

		// Uses this object as receiver with backFromOverItem in slot 0 and one OK button. That
		// button is centered with sprite 1, and the dialog only closes.
		OpenViewTitle (message, gameObject, new string[]{ "OK" }, new string[]{ "backFromOverItem" }, 40, 50, 1.5f);
	}

	/// <summary>
	/// Empty receiver for OverItemView. By the time it runs, CloseWindow has already hidden the
	/// dialog.
	/// </summary>
	void backFromOverItem ()
	{
	}


	public void errorDownloadView ()
	{

		// Passes a null callback, so any button press only closes the window. With no method names
		// given, slots 0 and 1 get the defaults.
		OpenView (new string[] {
			"ダウンロードに失敗しました。", "タイトルへ戻ります。"
		}, null, new string[] {
			"OK"
		}, null, 60, 50, 1.5f, -16);
	}



	public void battleViewTitle (string[] message, GameObject callObj = null, string[] _button = null,
	                             string[] _methodName = null, int fontsize = 40, int buttonFontSize = 50,
	                             float messagePos = 1.5f)
	{
		// Shows TitleBack without moving it, unlike OpenViewTitle.
		ViewFlg = true;
		BackObj.SetActive (true);
		TitleBack.SetActive (true);

		// Passes -8 as the single-button z, but the lines below override it. For example, a lone
		// button ends at (0, -2, -17).
		OpenView (message
	          , callObj
	          , _button
	          , _methodName
	          , fontsize
	          , buttonFontSize
	          , messagePos
	          , -8);
		Button [0].transform.localPosition = new Vector3 (Button [0].transform.localPosition.x, Button [0].transform.localPosition.y, -17f);
		Button [1].transform.localPosition = new Vector3 (Button [1].transform.localPosition.x, Button [1].transform.localPosition.y, -17f);
	}

	public void OpenViewTitle (string[] message, GameObject callObj = null, string[] _button = null,
	                           string[] _methodName = null, int fontsize = 40, int buttonFontSize = 50,
	                           float messagePos = 1.5f)
	{

		// Places the title backing at (0, 2, -8) before OpenView lays out the rest.
		TitleBack.SetActive (true);
		TitleBack.transform.localPosition = new Vector3 (0, 2f, -8f);

		OpenView (message
	          , callObj
	          , _button
	          , _methodName
	          , fontsize
	          , buttonFontSize
	          , messagePos
	          , -16);
	}
	/// <summary>
	/// Core layout routine used by every titled and error dialog. message needs at least one entry;
	/// a single entry goes to the centered body line, otherwise the first two entries go to heading
	/// and sub-line. _button sets the button count, labels and sprites, and _methodName fills
	/// CallMethod in order. buttonPosition is used only as the z of a lone button.
	/// </summary>
	public void OpenView (string[] message, GameObject callObj = null, string[] _button = null,
	                      string[] _methodName = null, int fontsize = 60, int buttonFontSize = 50,
	                      float messagePos = 1.5f, float buttonPosition = -16f)
	{
		// Button row y: -2 by default, -1 when the first label is longer than 10 characters.
		float buttonScopePos = -2;
		ViewFlg = true;
		callBackObj = callObj;
		// Resets visibility to the two-button default before the count-specific layout below.
		Button [0].SetActive (true);
		Button [1].SetActive (true);
		Button [2].SetActive (false);
		// A first label of, say, 11 characters raises the row to y -1 and spreads the first two
		// buttons to x ±3.
		if (_button != null && _button [0].Length > 10) {
			buttonScopePos = -1;	
			Button [0].transform.localPosition = new Vector3 (-3, -1f, -16);
			Button [1].transform.localPosition = new Vector3 (3, -1f, -16);
		}
		// Single line: clears heading and sub-line and puts the text at y messagePos with
		// fontsize. Otherwise only the sub-line gets fontsize and messagePos, and entries after
		// the second are ignored.
		if (message.Length == 1) {
			messageText [0].text = string.Empty;
			messageText [1].text = string.Empty;
			messageText [2].text = message [0];
			messageText [2].fontSize = fontsize;
			messageText [2].transform.localPosition = new Vector3 (messageText [2].transform.localPosition.x, messagePos, messageText [2].transform.localPosition.z);

		} else {
			messageText [1].fontSize = fontsize;
			messageText [0].text = message [0];
			messageText [1].text = message [1];
			messageText [1].transform.localPosition = new Vector3 (messageText [1].transform.localPosition.x, messagePos, messageText [1].transform.localPosition.z);
			messageText [2].text = string.Empty;
		}
		if (_button != null) {
			// One button: centered at x 0 with sprite 1, and the second button hidden.
			if (_button.Length == 1) {
				Button [0].transform.localPosition = new Vector3 (0, buttonScopePos, buttonPosition);
				Button [1].SetActive (false);
				if (_buttonImage [0] == null) {
					_buttonImage [0] = Button [0].GetComponent<SpriteRenderer> ();
				}	
				_buttonImage [0].sprite = buttonSprite [1];
			} else if (_button.Length == 3) {
				Button [0].SetActive (true);
				Button [1].SetActive (true);
				Button [2].SetActive (true);
				Button [0].transform.localPosition = new Vector3 (-4.5f, buttonScopePos, -16);
				Button [1].transform.localPosition = new Vector3 (0, buttonScopePos, -16);
				Button [2].transform.localPosition = new Vector3 (4.5f, buttonScopePos, -16);
				for (int i = 0; i < _buttonImage.Length; i++) {
					if (_buttonImage [i] == null) {
						_buttonImage [i] = Button [i].GetComponent<SpriteRenderer> ();
					}	
					_buttonImage [i].sprite = buttonSprite [1];
				}
			} else {
				// Two buttons (or any other count): button 0 gets sprite 0 and button 1 gets
				// sprite 1. Positions stay as CloseWindow or the long-label branch left them.
				for (int i = 0; i < 2; i++) {
					if (_buttonImage [i] == null) {
						_buttonImage [i] = Button [i].GetComponent<SpriteRenderer> ();
					}	
					_buttonImage [i].sprite = buttonSprite [i];
				}
			}
			// More than two buttons widens the window to side pieces at ±6.6 and center scale 770.
			// Otherwise it uses the standard ±5 and 570.
			if (_button.Length > 2) {
				WindowRight.transform.localPosition = new Vector3 (6.6f, 0, -7f);	
				WindowLeft.transform.localPosition = new Vector3 (-6.6f, 0, -7f);	
				CenterList.transform.localPosition = new Vector3 (0, 0f, 0);
				WindowCenter.transform.localScale = new Vector3 (770, 1, 1);
			} else {
				CenterList.transform.localPosition = new Vector3 (0, 0f, 0);
				WindowRight.transform.localPosition = new Vector3 (5, 0, -7f);	
				WindowLeft.transform.localPosition = new Vector3 (-5, 0, -7f);	
				WindowCenter.transform.localScale = new Vector3 (570, 1, 1);
			}
		} else {
			// Without labels, both buttons use sprite 1 and keep their previous captions, and the
			// window pieces are not moved.
			for (int i = 0; i < 2; i++) {
				if (_buttonImage [i] == null) {
					_buttonImage [i] = Button [i].GetComponent<SpriteRenderer> ();
				}	
				_buttonImage [i].sprite = buttonSprite [1];
			}
		}
		if (_button != null) {
			// Labels are copied in order. If there are more labels than ButtonName entries, it
			// logs and stops.
			for (int i = 0; i < _button.Length; i++) {
				if (i < ButtonName.Length) {
					ButtonName [i].text = _button [i];
					ButtonName [i].fontSize = buttonFontSize;
				} else {
					Debug.Log ("error buttonLength");
					break;
				}
			}
		}
		// Names fill CallMethod from slot 0. A fourth name logs and stops. With null, slots 0 and
		// 1 get defaults and slot 2 is untouched.
		if (_methodName != null) {
			for (int i = 0; i < _methodName.Length; i++) {
				if (i < CallMethod.Length) {
					CallMethod [i] = _methodName [i];
				} else {
					Debug.Log ("error callLength");
					break;
				}
			}
		} else {
			CallMethod [0] = "AlertCompleteCall";
			CallMethod [1] = "AlertCancelCall";
		}
		// Backdrop and blocking collider come on last, after all content is set.
		BackColider.SetActive (true);
		BackObj.SetActive (true);
	}



	/// <summary>
	/// Closes the window.
	/// </summary>
	public void CloseWindow ()
	{
		// Closes any tutorial window first, then resets every piece to the default layout.
		// CallMethod and callBackObj are left as they are, which the handlers rely on, since they
		// read both after calling this.
		closeTutorial ();
		WindowCenter.transform.localScale = new Vector3 (570, 1, 1);
		BuyWindow.SetActive (false);
		UnionConfirmWindow.SetActive (false);
		TitleBack.SetActive (false);
		BackColider.SetActive (false);
		// Returns the collider to z -15.
		BackColider.transform.localPosition = new Vector3 (0, 0, -15f);
		BackObj.SetActive (false);
		// Returns the body text to (0, 1.5, -9), which several open methods change.
		messageText [2].gameObject.transform.localPosition = new Vector3 (0, 1.5f, -9);
		for (int i = 0; i < messageText.Length; i++) {
			messageText [i].text = string.Empty;
		}
		// Restores the default captions: button 0 reads No, button 1 reads Yes.
		ButtonName [0].text = "いいえ";
		ButtonName [1].text = "はい";
		CenterList.transform.localPosition = new Vector3 (0, 0f, 0);
		WindowRight.transform.localPosition = new Vector3 (5, 0, -7f);	
		WindowLeft.transform.localPosition = new Vector3 (-5, 0, -7f);
		Button [0].SetActive (true);
		// Default two-button row: x ±3 at y -2 and z -16, with the third button hidden.
		Button [0].transform.localPosition = new Vector3 (-3, -2, -16);
		Button [1].SetActive (true);
		Button [1].transform.localPosition = new Vector3 (3, -2, -16);
		Button [2].SetActive (false);
		ViewFlg = false;

	}

	/// <summary>
	/// Openes the database update window.
	/// </summary>
	public void DatabaseUpdateWindow ()
	{
		// Status-only layout like OpenPurchasesWindow, but ViewFlg is not changed.
		messageText [2].text = "ゲームデータ更新中...";
		messageText [2].fontSize = 80;
		messageText [2].transform.localPosition = new Vector3 (messageText [2].transform.localPosition.x, 1f, messageText [2].transform.localPosition.z);
		for (int i = 0; i < Button.Length; i++) {
			Button [i].SetActive (false);
		}
		WindowRight.transform.localPosition = new Vector3 (5, 0, -7f);	
		WindowLeft.transform.localPosition = new Vector3 (-5, 0, -7f);	
		WindowCenter.transform.localScale = new Vector3 (570, 1, 1);
		BackColider.SetActive (true);
		BackObj.SetActive (true);
	}

	public void closeTutorial ()
	{		
		// Does nothing without a GameCtrl, which lets Awake call CloseWindow before one exists.
		if (GameCtrl.GetInstance () == null) {
			return;
		}
		
		TutorialManager tm 
		= GameCtrl.GetInstance ().gameObject.GetComponent<TutorialManager> ();
		if (tm == null) {
			Debug.Log ("no tutorial manager");
			return;
		}
		
		if (tm.isShowingWindow) {
			// Looks up the tutorial window by the prefab's name and asks it to delete itself, but
			// only while the manager reports a window is showing.
			GameObject tutorialO 
			= GameObject.Find (tm._TutorialPref.name);
			
			if (tutorialO != null) {	
				TutorialWindowCtrl tutorialWCtrl 
				= tutorialO.GetComponent<TutorialWindowCtrl> ();
				
				tutorialWCtrl.actionBtnDeleteWindow ();
				Debug.Log ("send BtnDeleteWindow");
				
			} else {
				Debug.Log ("no tutorialPref");
			}
		} else {
			Debug.Log ("not showing window");
		}
	}
	
	public void actionYesButton ()
	{
		// Closes before sending, so the receiver can open a new dialog from its handler without
		// this close then hiding it.
		CloseWindow ();
		if (callBackObj != null) {
			// Reactivates the receiver if it is inactive before sending.
			if (!callBackObj.activeSelf) {
				callBackObj.SetActive (true);
			}
			Debug.Log ("Recover:" + CallMethod [1]);
			// Sends slot 1 and passes the receiver itself as the argument. A missing method is
			// ignored.
			callBackObj.SendMessage (CallMethod [1], callBackObj, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void actionEtcButton ()
	{
		CloseWindow ();
		if (callBackObj != null) {
			// Sends slot 2 with no argument and does not reactivate the receiver.
			callBackObj.SendMessage (CallMethod [2], SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void actionNoButton ()
	{
		CloseWindow ();
		if (callBackObj != null) {
			if (!callBackObj.activeSelf) {
				callBackObj.SetActive (true);
			}
			// Sends slot 0 with no argument after reactivating the receiver.
			callBackObj.SendMessage (CallMethod [0], SendMessageOptions.DontRequireReceiver);
		}
	}

}
