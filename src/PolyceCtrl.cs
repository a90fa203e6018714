/*
 * Shows one of four text pages, fetched with DataCtrl.GetPolicyMessage ids 2 to 5, in a scrolling
 * panel with tab buttons. Each tab handler reads a message array with the title at index 0 and the
 * body at index 1. It resets the scroll object to the origin and sets its limits, then swaps
 * sprites so the active tab uses index 0 and the others index 1. changeMessage wraps the body and
 * leaves the line count in length, which the handler reads right after to size the scroll range.
 * ScrollEnd eases the panel back inside the limits.
 */
using UnityEngine;
using System;

public class PolyceCtrl : MonoBehaviour {

	public Sprite[] policySprite;//簡略・・・選択
	public Sprite[] cachingSprite;//簡略・・・選択
	public Sprite[] PrivacySprite;//簡略・・・選択
	public Sprite[] CopyRightSprite;//簡略・・・選択
	
	public SpriteRenderer policyBtn;
	public SpriteRenderer cachingBtn;
	public SpriteRenderer privacyBtn;
	public SpriteRenderer copyRight;
	
	public TextMesh TitleText;//サーバーから取得したメッセージ表示
	public TextMesh MessageText;//サーバーから取得したメッセージ表示
	
	public ScrollObjCtrl mScroll; //スクロールオブジェクト
	
	public string[] MessageList; //マスターから読んだ文字列
	
	public int length;//改行数
	public	float	textHeightSize = 0.4f;
	public	int	textLength = 38;
	
	// Use this for initialization
	void Start () {
		DataCtrl mData = new DataCtrl();
		
		// The first page is opened by calling its tab handler directly; the object argument is not
		// read by the handler.
		actionPolicyBtn(null);//プライバシーポリシーの初期ロード
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// スクロール制御後方からスクロールのスタートを切る
	/// </summary>
	void actionScroolCtrl(){
		mScroll.dragStart();
	}
	
	
	/// <summary>
	/// プライバシーポリシーボタン制御
	/// </summary>
	void actionPolicyBtn(GameObject obj){
		DataCtrl mData = new DataCtrl();
		
		MessageList = mData.GetPolicyMessage(2);
		
		TitleText.text = MessageList[0];
		MessageText.text = changeMessage(MessageList[1]);
			
		//スクロール数の設定
		mScroll.transform.localPosition = new Vector3(0,0,0);
		mScroll.scrollMax = 0;
		if(length > 8){
			// The scroll range grows with the wrapped line count: 12 lines at a textHeightSize of
			// 0.4 give (12 - 7) * 0.4 = 2.0, while short text keeps it at 0.
			mScroll.scrollMax = (length-7)*textHeightSize;
		}
		mScroll.scrollMin = 0;
		
		//スプライト切り替え
		policyBtn.sprite = policySprite[0];
		cachingBtn.sprite = cachingSprite[1];
		privacyBtn.sprite = PrivacySprite[1];
		copyRight.sprite = CopyRightSprite[1];
	}
	
	/// <summary>
	/// キャッシング情報ボタン制御
	/// </summary>
	void actionCachingBtn(GameObject obj){
		DataCtrl mData = new DataCtrl();
		
		MessageList = mData.GetPolicyMessage(3);
		
		TitleText.text = MessageList[0];
		MessageText.text = changeMessage(MessageList[1]);
		
		//スクロール数の設定
		mScroll.transform.localPosition = new Vector3(0,0,0);
		mScroll.scrollMax = 0;
		if(length > 8){
			mScroll.scrollMax = (length-7)*textHeightSize;
		}
		mScroll.scrollMin = 0;
		
		//スプライト切り替え
		policyBtn.sprite = policySprite[1];
		cachingBtn.sprite = cachingSprite[0];
		privacyBtn.sprite = PrivacySprite[1];
		copyRight.sprite = CopyRightSprite[1];
	}
	
	/// <summary>
	/// プライバシー情報ボタン制御
	/// </summary>
	void actionPrivacyBtn(GameObject obj){
		DataCtrl mData = new DataCtrl();
		
		MessageList = mData.GetPolicyMessage(4);
		
		TitleText.text = MessageList[0];
		MessageText.text = changeMessage(MessageList[1]);
		
		//スクロール数の設定
		mScroll.transform.localPosition = new Vector3(0,0,0);
		mScroll.scrollMax = 0;
		if(length > 7){
			mScroll.scrollMax = (length-7)*textHeightSize;
		}
		mScroll.scrollMin = 0;
		
		//スプライト切り替え
		policyBtn.sprite = policySprite[1];
		cachingBtn.sprite = cachingSprite[1];
		privacyBtn.sprite = PrivacySprite[0];
		copyRight.sprite = CopyRightSprite[1];
	}
	
	/// <summary>
	/// 改行処理
	/// </summary>
	string changeMessage(string message){
		// Stored CR and LF are dropped and each <BR> becomes CRLF. Characters are then copied
		// while i counts the column; a CRLF in the text resets i and adds a line. When i passes
		// textLength, a CRLF is inserted before the character. With textLength 38, the 39th
		// character of an unbroken run starts a new line.
		length = 0;
		int	i = 0;
		string	blankMess = string.Empty;				//	文字列
		string	tempchar = string.Empty	;				//	連結調整文字
		
		string hosei = message.Replace("\r",string.Empty);
		hosei = hosei.Replace("\n",string.Empty);
		hosei = hosei.Replace("<BR>","\r\n");
		for(int index = 0;index<hosei.Length;index++){
			if((index+1) < hosei.Length){
				tempchar = string.Empty;
				tempchar += hosei[index];
				tempchar += hosei[index+1];
				if(tempchar == ("\r\n")){
					length ++;
					i=0;
				}
			}
		
			// i is incremented inside the condition, so it counts the character about to be
			// appended.
			if( (i = i + 1) > textLength ){
				blankMess += "\r\n";	//	（改行）
				i = 0;
				length ++;
			}
			
			blankMess += hosei[index];
		}
		
		return blankMess;
	}
	
	/// <summary>
	/// 著作権ボタン制御
	/// </summary>
	void actionCopyRightBtn(GameObject obj){
		DataCtrl mData = new DataCtrl();
		
		MessageList = mData.GetPolicyMessage(5);
		
		TitleText.text = MessageList[0];
		MessageText.text = MessageList[1];
		
		mScroll.transform.localPosition = new Vector3(0,0,0);
		mScroll.scrollMax = 3;
		mScroll.scrollMin = 0;
		
		//スプライト切り替え
		policyBtn.sprite = policySprite[1];
		cachingBtn.sprite = cachingSprite[1];
		privacyBtn.sprite = PrivacySprite[1];
		copyRight.sprite = CopyRightSprite[0];
	}
	
	/// <summary>
	/// スクロール終了処理
	/// </summary>
	void ScrollEnd(){
		// Only a panel left above scrollMax or below scrollMin is moved, in local space, back to
		// that limit over 0.2 seconds.
		if(mScroll.transform.localPosition.y > mScroll.scrollMax){
			iTween.MoveTo( mScroll.gameObject,
									iTween.Hash("y",mScroll.scrollMax,
												"time", 0.2f,
												"islocal",true));	
		}
		else if(mScroll.transform.localPosition.y < mScroll.scrollMin){
			iTween.MoveTo( mScroll.gameObject,
									iTween.Hash("y",mScroll.scrollMin,
												"time", 0.2f,
												"islocal",true));	
		}
	}
	
}
