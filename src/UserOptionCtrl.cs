/*
 * Shows the player's profile, lets the name and comment be edited, and loads the main team
 * leader's costume art. Start copies fields from the player entity into text meshes, wraps the
 * comment and scales the exp bar. Edits go through InputTextDate, which calls back the methods
 * named in the funcName arrays on this object. The completion handlers write the text into
 * playerDate, send it through BGApi_user and open a network window that the server callbacks
 * close. ResetName holds the last accepted name so a rejected one can be put back.
 */
using UnityEngine;
using System.Collections;

public class UserOptionCtrl : MonoBehaviour {
	PlayerEntity playerDate;
	public TextMesh userName;
	public TextMesh userRank;
	public TextMesh userId;
	public TextMesh userComment;
	public string ResetName;
	public GameObject nowWxp;
	string Comment;
	public SpriteRenderer _Girl;
	bool assetLoadFlg;
	// Use this for initialization
	void Start () {
		playerDate = GameCtrl.GetInstance().getPlayer();
		userName.text = playerDate.playerName;
		ResetName = playerDate.playerName;
		userRank.text = playerDate.rank.ToString();
		userId.text = playerDate.tableId.ToString();
		Comment = playerDate.comment;
		
		string hosou = Comment;
		Comment = null;
		if(hosou != null)
		{
			for(int i = 0;i < hosou.Length;i++)
			{
				Comment += hosou[i];
				if(i%15 == 0 && i != 0)
				{
					Comment += "\r\n";
				}
			}
		}
		userComment.text = Comment;
		if(userComment.text.Length < 1)
		{
			userComment.text = "３０文字以内で入力してください。";
		}
		
		float exp = 0.0f;
		// The bar's x scale is exp over expMax: 30 of 120 gives 0.25, and a zero in either value
		// leaves the bar empty without dividing.
		if(playerDate.expMax > 0 && playerDate.exp > 0)
		{
			exp = (float)playerDate.exp/(float)playerDate.expMax;
		}
		Debug.Log(playerDate.expMax+":"+playerDate.exp);
		
		this.nowWxp.transform.localScale = new Vector3(exp, this.nowWxp.transform.localScale.y, this.nowWxp.transform.localScale.z);
		
		setGirl();
	}
	
	public void setGirl()
	{
		DataCtrl data = new DataCtrl();
		int main = GameCtrl.GetInstance().getPlayer().mainTeamId;
		int costumeId = data.getTeamLeadersMCostumesId(main);
		// The old sprite is cleared first, so no earlier art shows while the bundle loads.
		_Girl.sprite = null;
		StartCoroutine(loadAssetCutin(data.getCostumeResourcePath(costumeId)));
	}
	
	public void completeAssetBundle() {
		assetLoadFlg = true;
	}
	
	//	アセットの読込
	//	PD0243 2014.07.01 ダウンロードファイルの公開によるパスの変更
	private IEnumerator loadAssetCutin(string pPath) {
		DLManager mDLManager = DLManager.GetInstance();
		//	ダウンロード保存パスの取得
		string path = mDLManager.getFilePath("Costumes", pPath);
		//	アセットバンドル生成用のシングルトン
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		//	ロード処理が終わるまで待機
		while( assetCtrl.LoadAssetFlg ){
			yield return null;
		}
		assetLoadFlg = false;
		//	アセットバンドルロード
		assetCtrl.LoadAssetBundle( path, gameObject );
		
		//	生成完了まで待機
		while(!assetLoadFlg){
			yield return null;
		}
		//	完了したらスプライトに貼り付け
		_Girl.GetComponent<SpriteRenderer>().sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
		assetCtrl.assetUnLoad(false);
	}
	
	/// <summary>
	/// 名前が決定したイベント
	/// </summary>
	void completeNameChange()
	{
		// The input view has already written the entered text into userName, so that text becomes
		// the new name before it is sent.
		playerDate.playerName = userName.text;
		
		BGApi_user user = BGApi_user.Instance;
		user.updateUserData(playerDate, updateUserComplete);
		
		AlertViewCtrl.Instance.OpenNetWorkWindw();
		
	}
	/// <summary>
	/// 名前を決める
	/// </summary>
	void actionBtnNameChange()
	{
		Debug.Log("NameChange");
		
		string[] funcName = {"completeNameChange","cancelNameChange","cancelNameOverMessage"};
		// The callbacks confirm, cancel or report a bad length; the 8 matches the one-to-eight
		// character rule in cancelNameOverMessage's text.
		InputTextDate.Instance.TextInputView(8,gameObject,playerDate.playerName,userName,false,funcName,1);
	}
	
	/// <summary>
	/// 名前が抜けていたらエラー措置
	/// </summary>
	void cancelNameOverMessage()
	{
		string[] message = {"ユーザーネーム設定","名前は１文字以上８文字以内にしてください。"};
		string[] btnName = {"OK"};
		
		AlertViewCtrl.Instance.OpenViewTitle(message,null,btnName,null,40,50,1.5f);
		
		// The last accepted name is restored both in the entity and on screen.
		playerDate.playerName = ResetName;
		userName.text = playerDate.playerName;
	}
	
	
	/// <summary>
	/// キャラクターコメントが変更されたイベント
	/// </summary>
	void completeCommChange()
	{
		// The entity keeps the comment as entered; only the on-screen copy receives the
		// 15-character line breaks.
		playerDate.comment = userComment.text;
		Comment = userComment.text;
		string hosou = Comment;
		Comment = null;
		if(hosou != null)
		{
			for(int i = 0;i < hosou.Length;i++)
			{
				Comment += hosou[i];
				if(i%15 == 0 && i != 0){
					Comment += "\r\n";
				}
			}
		}
		userComment.text = Comment;
		if(userComment.text.Length < 1)
		{
			userComment.text = "３０文字以内で入力してください。";
		}
		BGApi_user user = BGApi_user.Instance;
		user.updateUserParamData(playerDate, updateUserParamComplete);
		AlertViewCtrl.Instance.OpenNetWorkWindw();
		
	}
	
	void updateUserParamComplete(System.Collections.IDictionary idic)
	{
		//ひとまず閉じるパターン
		AlertViewCtrl.Instance.CloseWindow();
	}
	
	void updateUserComplete(System.Collections.IDictionary idic)
	{
		BGApi_user user = BGApi_user.Instance;
		// For a flagged name, the alert's OK button calls actionBtnNameChange to reopen the input.
		// Only on success does ResetName move to the new name.
		if(user.ErrorName == true)
		{
			//ここに不適切入力やりなおし処理
			string message = "名前入力";
			string message1 = "不適切な単語が使われています。"+"\r\n"+"入力をやり直してください。";
            string[] messages = { message, message1 };
            string[] funcName = { "actionBtnNameChange" };
            string[] btnName = { "OK" };
            AlertViewCtrl.Instance.OpenViewTitle(messages, gameObject, btnName, funcName, 40, 50, 1.5f);
		}
		else
		{
			Debug.Log("complete");
			//ひとまず閉じるパターン
			AlertViewCtrl.Instance.CloseWindow();
			ResetName = playerDate.playerName;
		}
	}
	
	/// <summary>
	/// コメントを決める
	/// </summary>
	void actionBtnCommentChange()
	{
		Debug.Log("NameChange");
		
		string[] funcName = {"completeCommChange","cancelCommentChange"};
		
		// An empty comment opens the input blank; otherwise it starts from the entity's comment,
		// which is stored before line breaks are added.
		if(Comment == null || Comment.Length < 1)
		{
			InputTextDate.Instance.TextInputView(30,gameObject,"",userComment,false,funcName);
		}
		else
		{
			InputTextDate.Instance.TextInputView(30,gameObject,playerDate.comment,userComment,false,funcName);
		}
		
	}
}
