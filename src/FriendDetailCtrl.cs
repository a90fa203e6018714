/*
 * Fills a player detail panel from a PlayerEntity and its leader character, chooses which of the
 * OK and NG buttons appear, and relays their taps to the object passed to initValue. The panel's
 * buttons and icon report taps to this object. actionBtnOK, actionBtnNG and actionBtnClose then
 * forward them with SendMessage, so the receiver needs methods of those names; a missing one is
 * ignored because DontRequireReceiver is set.
 */
using UnityEngine;


public class FriendDetailCtrl : MonoBehaviour {
	public GameObject _BtnOk;
	public GameObject _BtnNg;
	public TextMesh _TxtOk;
	public TextMesh _TxtNg;

	/* player data */
	public GameObject _Icon;
	public TextMesh _TxtPlayerId;
	public TextMesh _TxtPlayerName;
	public TextMesh _TxtPlayerRank;
	public TextMesh _TxtPlayerComment;
	public TextMesh _TxtCharaName;
	public TextMesh _TxtCharaLevel;
	public TextMesh _TxtCharaHitPoint;
	public TextMesh _TxtCharaAtack;
	public TextMesh _TxtCharaDefense;
	public TextMesh _TxtCharaCare;
	PlayerEntity mPlayerEntity;
	GameObject mReceiveObj;

	/// <summary>
	/// pOK and pNG only set the button labels. pBtnType picks the layout, and a value other than
	/// the four handled strings leaves both buttons as they already were.
	/// </summary>
	public void initValue(GameObject pReceiveObj, PlayerEntity pPlayer, string pBtnType, string pOK = "確認", string pNG = "戻る") {

		mReceiveObj = pReceiveObj;
		mPlayerEntity = pPlayer;

		_BtnOk.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
		_BtnNg.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
		_Icon.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;

		_TxtOk.text = pOK;
		_TxtNg.text = pNG;

		_TxtPlayerId.text = mPlayerEntity.playerId.ToString();
		_TxtPlayerName.text = mPlayerEntity.playerName;
		_TxtPlayerRank.text = mPlayerEntity.rank.ToString();

		_TxtPlayerComment.text = "今戻るとイベントが終わってしまう";

		_TxtCharaName.text = mPlayerEntity.LeaderChara.mCharactersName;
		_TxtCharaLevel.text = mPlayerEntity.LeaderChara.tCharactersLevel.ToString();
		_TxtCharaAtack.text = mPlayerEntity.LeaderChara.tCharactersAttack.ToString();

		_TxtCharaCare.text = string.Empty;
		
		switch(pBtnType){
		case ("OkOnly"):
			_BtnOk.SetActive(true);
			_BtnNg.SetActive(false);
			// A lone button is moved to local x 0, so it sits on its parent's origin horizontally
			// while keeping its y and z.
			Vector3 aPosition = _BtnOk.transform.localPosition;
			aPosition.x = 0.0f;
			_BtnOk.transform.localPosition = aPosition;
			break;
		case ("NgOnly"):
			_BtnOk.SetActive(false);
			_BtnNg.SetActive(true);
			aPosition = _BtnNg.transform.localPosition;
			aPosition.x = 0.0f;
			_BtnNg.transform.localPosition = aPosition;			
			break;
		case ("OkNg"):
			_BtnOk.SetActive(true);
			_BtnNg.SetActive(true);
			break;
		case ("Brank"):
			_BtnOk.SetActive(false);
			_BtnNg.SetActive(false);
			break;
		}
	}

	public void actionBtnOK(GameObject pObject) {
		// OK and NG pass the displayed PlayerEntity to the receiver, while close passes the tapped
		// object instead.
		mReceiveObj.SendMessage("actionBtnOK", mPlayerEntity, SendMessageOptions.DontRequireReceiver);
	}

	public void actionBtnNG(GameObject pObject) {
		mReceiveObj.SendMessage("actionBtnNG", mPlayerEntity, SendMessageOptions.DontRequireReceiver);
	}

	public void actionBtnClose(GameObject pObject) {
		mReceiveObj.SendMessage("actionBtnClose", pObject, SendMessageOptions.DontRequireReceiver);
	}

	public void actionIcon(GameObject pObject){
		Debug.Log ("NAME:" + pObject.name + ":" + mPlayerEntity.LeaderChara.mCharactersName);

	}
}
