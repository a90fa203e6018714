/*
 * Shows the invitation code and how many more invitations remain, and builds the share texts for
 * mail and the SNS plugin calls from that code. Start copies the code from the mInvitationCode
 * text. prepareText then composes the message and asks BGApi_friend for the remaining count, which
 * arrives in InviteRestCallBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendInviteCtrl : MonoBehaviour {
	public TextMesh mInvitationCode;
	public TextMesh mInviteRest;

	string invitationCode = "1234456789";
	string message;
	string url;

	void OnEnable() {
		// This runs on every enable, so the panel pops in from scale 0 over 0.2 seconds each time
		// it is shown.
		iTween.ScaleFrom (gameObject, iTween.Hash ("scale", 0, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
	}

	void Start() {
		invitationCode = mInvitationCode.text;
		prepareText ();
	}

	//シェアする時の説明文を準備
	private void prepareText(){

		message = "がんがんがーるズ！を一緒に楽しもう！招待コードを入力してゲームを始めるとプレゼントがもらえるよ！招待コード:";
		message += " " + invitationCode;

		Debug.Log ("invitationCode:" + invitationCode);

		url = "https://play.example/store/apps/details?id=com.example.game";

		BGApi_friend api = SingletonMonoBehaviour<BGApi_friend>.Instance;
		api.getFriendInviteRest (invitationCode, InviteRestCallBack);
	}
	
	public void InviteRestCallBack(IList iList) {
		string restCount = string.Empty;
		
		// Each dictionary item overwrites restCount with its data value, so the last one wins.
		// With no dictionary items, the text shows an empty count.
		for(int i = 0; i < iList.Count; i++) {
			object item = iList[i];

			if( item is IDictionary) {
				IDictionary aData = item as IDictionary;
				
				string table = aData["table"].ToString();
				string data = aData["data"].ToString();
						
				restCount = data;
				Debug.Log (data);
			}
		}

		mInviteRest.text = "あと" + restCount + "人招待できます。";
	}

	/**
	 * メールコード
	 */
	private void actionBtnMail(){
		
		string toAddress = string.Empty;
		string subject = "がんがんがーるズ！紹介キャンペーン";
		string body = "このコードがあると、ゲーム開始後プレゼントがもらえます。";
		body += "\n\n" + invitationCode;
		body += "\n\niPhone\nhttps://apps.example/app/id000000000";
		body += "\n\nAndroid\nhttps://play.example/store/apps/details?id=com.example.game";
		
		// Subject and body are percent-escaped separately, so line breaks and Japanese text
		// survive inside the mailto URI. The empty address leaves the choice of recipient to the
		// user.
		body = System.Uri.EscapeDataString(body);
		subject = System.Uri.EscapeDataString(subject);
		Application.OpenURL("mailto:"+toAddress+"?subject="+subject+"&body="+body);
	}
	
	/**
	 * ラインコード
	 */
	private void actionBtnLine(){
		// openLine gets the message and URL escaped as one string, whereas openTwitter below
		// receives them unescaped and joined by a space.
		SnsPlugin.openLine (System.Uri.EscapeUriString (message + "\n" + url));
	}
	
	/**
	 * ツイッターコード
	 */
	private void actionBtnTwitter(){
		SnsPlugin.openTwitter(message + " " + url);
	}
	
	/**
	 * フェースブックコード
	 */
	private void actionBtnFacebook(){
		
	}
}
