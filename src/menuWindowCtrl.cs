/*
 * Drives one reusable message window whose content is set by whichever setup message it receives:
 * help text, serial code entry, device change, support or privacy policy. The setups store the
 * calling object in CallObj, and actionCloseWindow sends it CloseWindow before destroying the
 * window. Serial code entry runs from actionSendCode through a yes/no alert to doSendCode and a
 * coroutine, and ends in serialCallBack or errorCallBack. Device change runs from the same action
 * to doMobileChangePassword and its callback. Policy text is re-wrapped by changeMessage, and its
 * break count sets the scroll range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class menuWindowCtrl : MonoBehaviour
{

		/// <summary>
		/// Scroll distance added for each counted line break when the policy text is long enough to
		/// scroll.
		/// </summary>
		public const float MAX_RANGE_PER_LINE = 0.51f;
		public TextMesh TitleMessage, HelpMessage, InputText;
		public GameObject MessageWindow;
		private GameObject CallObj;
		public GameObject BtnObj;
		public GameObject InputFiled;
	
		public TextMesh LeftText;
		public GameObject Bar;
		public TextMesh DeviceCode;
	
		public BtnScrollCtrl btnScrollCtrl;
		public Sprite spriteIssue;
		public Sprite spriteSend;
	
		private int length;
		private int textLength = 28;


		private void setHelpWindow (string[] message)
		{
				// The help text is drawn in a grey of 61/255, about 0.24, on each channel.
				float r = 61;
				float b = 255;
				float c = r / b; 
				Debug.Log (c.ToString ());
				TitleMessage.text = message [0];
				HelpMessage.gameObject.transform.localPosition = new Vector3 (-5.5f, 1.6f, -3f);
				HelpMessage.text = message [1];
				HelpMessage.color = new Color (c, c, c);
				MessageWindow.SetActive (true);
				// The message panel gets a separate setup message for each layout: setHelpMessege
				// here, and setSerialCode and setDeviceCode below.
				MessageWindow.SendMessage ("setHelpMessege");

		}
	
		public void setMaxRange (float pValue)
		{
				// Upper scroll limit of the window's scroll control; Policy passes 0 for short
				// text.
				btnScrollCtrl.mMaxRange = pValue;
		}
	
	
	
		private void actionCloseWindow ()
		{
				// The caller is notified before the window is destroyed, so a HelpCtrl caller
				// shows its grid again.
				if (CallObj != null) {
						CallObj.SendMessage ("CloseWindow");
				}
				Destroy (this.gameObject);
		}

		private void setCallWindow (GameObject obj)
		{
				CallObj = obj;
		}

		private void actionSendCode ()
		{
		
				// Branches on the instance name, which Instantiate forms from the prefab name plus
				// "(Clone)", so renaming the prefab or the instance changes which flow runs.
				if (this.gameObject.name == "windowSerialCode(Clone)") {
						// An empty code gets an error alert and returns here, without asking for
						// confirmation.
						if (InputText.text == string.Empty) {
								Debug.Log ("OpenAlert");
							
								string[] message = new string[]{ "入力エラー", "コードを入力してください。" };
								string[] objList = new string[]{ "OK" };
								string[] objList2 = new string[]{ "onErroeTitle" };
								AlertViewCtrl.Instance.ErrorOpenMessage (message, this.gameObject, objList, objList2, 40, 45, 1.5f);
								return;
						}
					
						string[] message1 = new string[]{ "招待コードを送信します。\nよろしいですか。" };
						string[] objList1 = new string[]{ "いいえ", "はい" };
						// These method names are paired by position with the button labels above,
						// so the second label goes with doSendCode.
						string[] objList21 = new string[]{ "cancelSendCode", "doSendCode" };
						AlertViewCtrl.Instance.OpenView (message1, this.gameObject, objList1, objList21, 60, 50, 1.5f, -16f);
		
				} else if (this.gameObject.name == "windowDeviceChange(Clone)") {
						string[] message1 = new string[]{ "機種変更パスワードを発行します。\nよろしいですか。" };
						string[] objList1 = new string[]{ "いいえ", "はい" };
						string[] objList21 = new string[]{ "cancelSendCode", "doMobileChangePassword" };
						AlertViewCtrl.Instance.OpenView (message1, this.gameObject, objList1, objList21, 60, 50, 1.5f, -16f);

				}

		}

		private void doMobileChangePassword ()
		{
				SingletonMonoBehaviour<BGApi_mobile_change>.Instance.issueChangeCode (issueChangeCodeCallBack);
		}

		public void issueChangeCodeCallBack (System.Collections.IDictionary idict)
		{
				// The int cast needs a boxed int under temporaryId; a value of any other numeric
				// type throws an InvalidCastException.
				int temporaryId = (int)idict ["temporaryId"];
				string changeCode = (string)idict ["changeCode"];
				string expirationDate = (string)idict ["expirationDate"];
			
				LeftText.text = "＊機種変更コードの有効期限は" + expirationDate + "です。\r\n＊パスワードの再発行は発行から２４時間後から可能です。\r\n＊有効期限内の最新の機種変更コードのみが有効です。";
				string Mesage = "あなたのID: " + temporaryId + "\n機種変更コード: " + changeCode + "\n有効期限: " + expirationDate +
						"\n\n・「あなたのID」および「機種変更コード」は、メモやスクリーンショット等に必ずお控え下さい。\n・第三者へ教えたり、公開などはしないで下さい。" + "" +
	            "\nこれにより生じた障害に関する一切の責任を運営側で負いません。" + "\n・有効期限内の最新の機種変更コードのみが有効です。";
				// The issued code goes to DeviceCode, and the temporary ID goes into the input
				// text field.
				DeviceCode.text = changeCode;
				InputText.text = temporaryId.ToString ();
		}


		private void doSendCode ()
		{
				StartCoroutine (SendScerialCode ());
	
		}

		private void chancelBtn ()
		{
		}

		IEnumerator SendScerialCode ()
		{

				GameCtrl gameCtrl = GameCtrl.GetInstance ();		
				// The loading indicator started here is stopped in serialCallBack or
				// errorCallBack.
				gameCtrl.startSmallLoading ();
				DataCtrl dataCtrl = new DataCtrl ();
				dataCtrl.setInvitationSerial (InputText.text, this.gameObject);

				yield return null;
		}

		private void serialCallBack ()
		{
				Debug.Log ("SUCCEED!");
				GameCtrl gameCtrl = GameCtrl.GetInstance ();		
				gameCtrl.stopSmallLoading ();		
				string[] message = new string[]{ "招待コード処理完了", "プレゼントBOXをご確認ください。\n招待コードが正しく入力されていれば、プレゼントが送られております。\n※入っていなかった場合、招待コードが間違っている可能性があります。\n招待コードを再度ご確認の上、お試しください。" };
				string[] objList = new string[]{ "OK" };
				AlertViewCtrl.Instance.OpenViewTitle (message, this.gameObject, objList, null, 30, 50, 1.5f);
				// Closing after the alert opens notifies CallObj and destroys this window.
				actionCloseWindow ();	
		}


		private void errorCallBack ()
		{
				Debug.Log ("FAILED!");
				GameCtrl gameCtrl = GameCtrl.GetInstance ();		
				gameCtrl.stopSmallLoading ();
				string[] message = new string[]{ "その招待コードはすでに入力済みです！" };
				string[] objList = new string[]{ "OK" };
				AlertViewCtrl.Instance.OpenView (message, this.gameObject, objList, null, 50, 50, 1.5f, -16f);
				actionCloseWindow ();
		}

		//メール送信アプリ起動	
		private void actionBtnMail ()
		{
				// Builds a mailto link from an inquiry template with the player's ID, table ID and
				// name filled in.
				PlayerEntity player = GameCtrl.GetInstance ().getPlayer ();
				string address = "ggg-info@dalrimex.example";
				string subject = "問い合わせ";
				string body = "【お問い合わせユーザー情報】\r\n" +
				"uuid:" + GameCtrl.GetInstance ().getPlayer ().playerId + "\r\n" +
				"ユーザーID:" + GameCtrl.GetInstance ().getPlayer ().tableId + "\r\n" +
				"ユーザー名:" + GameCtrl.GetInstance ().getPlayer ().playerName + "\r\n" + "\r\n" +
				"お問い合わせの際は下記情報を記載してください。" + "\r\n" +
				"端末機種名（例：Nexus 5）:\r\n\r\n" +
				"OSバージョン（例：Android 4.2.1）:\r\n\r\n" + 
				"通信状況（例：3G、wi-fi、LTE）:\r\n\r\n" + 
				"【お問い合せ内容】\r\n\r\n\r\n\r\n\r\n\r\n" +
				"ーーーーー" + "\r\n" +
				"※不具合の場合、発生日時/症状/発生場所は分かる範囲で記載してください。" + "\r\n" +
				"\r\n" +
				"お問い合わせ内容によっては、返信まで数日かかることがあります。" + "\r\n" +
				"あらかじめご了承くださいますよう、よろしくお願い申し上げます。" + "\r\n" +
				"\r\n" +
				"迷惑メール対策などでドメイン指定を行っている場合、サポートからの返信を受信" + "\r\n" +
				"できない場合がございます。「@dalrimex.example」を受信設定した上で、お問い合わせください。" + "\r\n" +
				"お問い合わせいただいたご質問全てへの返信は行っておりませんが、" + "\r\n" +
				"全て内容を確認し、改善に努めさせていただいております。" + "\r\n";
		    
				// Escaping keeps line breaks, spaces and non-ASCII text intact inside the mailto
				// URL.
				body = Uri.EscapeDataString (body);
				subject = Uri.EscapeDataString (subject);
		
				Application.OpenURL ("mailto:" + address + "?subject=" + subject + "&body=" + body);
		}
	

		private void actionInputText ()
		{
				// Opens the shared text input view, seeded with the current text and bound to
				// InputText; actionInputNumber does the same with the number input view.
				InputTextDate.Instance.TextInputView (20, 
		                        this.gameObject,
		                        InputText.text,
		                        InputText,
		                        false,
		                        null,
		                        1);
		}

		private void actionInputNumber ()
		{
				InputTextDate.Instance.NumberInputView (20, 
		                           this.gameObject,
		                           InputText.text,
		                           InputText,
		                           false,
		                           null,
		                           1);
		}

		private void setSerialCode (GameObject obj)
		{
				// Serial code layout: it enables the input field and button, moves them into place
				// and clears any earlier input.
				InputFiled.SetActive (true);
				BtnObj.SetActive (true);
				BtnObj.transform.localPosition = new Vector3 (0, -1.5f, -3);
				CallObj = obj;
				HelpMessage.gameObject.transform.localPosition = new Vector3 (0, 2, 0);		
				TitleMessage.text = "シリアルコード入力";
				HelpMessage.text = "友達招待コードを入力してね！";
				InputText.text = string.Empty;	
				InputText.gameObject.transform.localPosition = new Vector3 (0, 0.6f, 0);
				MessageWindow.SendMessage ("setSerialCode");
		
		}

		private void setDeviceChange (GameObject obj)
		{
				// Device change layout: it moves the whole window forward on z and places the
				// controls for the issued code.
				this.gameObject.transform.localPosition = new Vector3 (0, 0, -2.67f);
				InputFiled.SetActive (true);
				BtnObj.SetActive (true);
				BtnObj.transform.localPosition = new Vector3 (5, -0.7f, -3);
				CallObj = obj;
				HelpMessage.gameObject.transform.localPosition = new Vector3 (0, 2.5f, -3);		
				TitleMessage.text = "機種変更";
				HelpMessage.text = "機種変更コード";
				LeftText.text = "＊機種変更コードの有効期限は発行から一週間です。\r\n＊パスワードの再発行は発行から２４時間後から可能です。";
				LeftText.transform.localPosition = new Vector3 (-7, -1.5f, -3);
				InputText.text = string.Empty;	
				InputText.gameObject.transform.localPosition = new Vector3 (0, -0.55f, -3);
				MessageWindow.SendMessage ("setDeviceCode");	
				Vector3[] barPos = new Vector3[2];
				barPos [0] = new Vector3 (-4.2f, 0.5f, -1f);
				barPos [1] = new Vector3 (4.2f, 0.5f, -1f);
				DeviceCode.text = string.Empty;
				// setBar, as BarWindowCtr implements it, draws caps at these two points and fills
				// the space between them.
				Bar.SendMessage ("setBar", barPos);
		}

		private void setSupportView (GameObject obj)
		{
				CallObj = obj;
				TitleMessage.text = "サポート";
				HelpMessage.text = "メールでの問い合わせ";
				HelpMessage.text = "全てのお問い合せはサポートアドレスから弊社ユーザーサポートまでご連絡ください。" + "\r\n" + "\r\n" +
						"■メールの返信について" + "\r\n" +
						"お問い合わせを送信されたメールアドレス宛に返信いたします。" + "\r\n" +
						"※メールアドレスが適切でない場合、サポートからの返信が届かないことがあります。" + "\r\n" + 
						"メールの受信設定によってはサポートからの返信が届かない可能性があります。" + "\r\n" + 
						"携帯電話のキャリアメールなどは初期設定で迷惑メールフィルタが設定されていること" + "\r\n" +
						"があります。「@dalrimex.example」を受信設定した上で、お問い合わせください。" + "\r\n" +
						"\r\n" + 
						"お問い合わせ内容によっては、返信まで数日かかることがあります。" + "\r\n" +
						"あらかじめご了承くださいますよう、よろしくお願い申し上げます。" + "\r\n" +
						"お問い合わせいただいたご質問全てへの返信は行っておりませんが、" + "\r\n" +
						"全て内容を確認し、改善に努めさせていただいております。";
				// Of the layouts here, only the support one sets font size and line spacing.
				HelpMessage.fontSize = 32;
				HelpMessage.lineSpacing = 0.8f;
				HelpMessage.gameObject.transform.localPosition = new Vector3 (0, 2.5f, -3);		
				BtnObj.SetActive (true);
				BtnObj.transform.localPosition = new Vector3 (0, -3.4f, -3);
		}

		/// <summary>
		/// Removes existing CR and LF, turns &lt;BR&gt; into CRLF, and inserts a CRLF after 28
		/// characters on the first line and after 29 on each later line, because the character
		/// after a break is added while the counter is 0. The field length counts breaks, not
		/// lines: 60 plain characters become lines of 28, 29 and 3, with length at 2. A &lt;BR&gt;
		/// pair also raises length and restarts the count.
		/// </summary>
		string changeMessage (string message)
		{
				length = 0;
				int c = 0;
				string Text = string.Empty;
				string check = string.Empty;
		

				string text = message.Replace ("\r", string.Empty);
				text = text.Replace ("\n", string.Empty);
				text = text.Replace ("<BR>", "\r\n");
				for (int v=0; v<text.Length; v++) {
						if (v + 1 < text.Length) {
								check = string.Empty;
								check += text [v];
								check += text [v + 1];

								if (check == "\r\n") {
										length++;
										c = 0;

								}
						}	
						if ((++c) > textLength) {
								Text += "\r\n";
								c = 0;
								length++;
						}
						Text += text [v];
				}
				return (Text);
		}

		/// <summary>
		/// プライバシーポリシー表示
		/// </summary>
		/// <param name="obj">Call object.</param>
		private void Policy (GameObject obj)
		{
				// Loads policy entry 2, re-wraps its text and sets the scroll range from the break
				// count; changeMessage must run first because it sets length.
				DataCtrl dataCtrl = new DataCtrl ();
				string[] staticMessage = dataCtrl.GetPolicyMessage (2);
				string message = changeMessage (staticMessage [1]);

				LineBreak lineBreak = new LineBreak ();
				int c = length;

				Debug.Log ("count:" + c);
				float mRange = 0;

				// Fewer than 8 breaks leave the range at 0; 20 breaks give 20 × 0.51 = 10.2.
				if (c >= 8) {
						mRange = c * MAX_RANGE_PER_LINE;
						Debug.Log ("maxRange:" + mRange);
				}

				staticMessage [1] = message;
				// Reparenting under the caller before setup puts the window in the caller's
				// hierarchy.
				transform.parent = obj.transform;
		
				setHelpWindow (staticMessage);
				setCallWindow (obj);
				setMaxRange (mRange);

		}

}
