/*
 * Shows a yes/no dialog that scales in, reports the pressed button once to a receiver object
 * through SendMessage, and then shrinks, fades and destroys itself. initValue must be called
 * first, because it sets the receiver that the button handlers use.
 */
using UnityEngine;

public class DaialogCtrl : MonoBehaviour
{
	// Parameters ------------------------------------------------------------------
	public	GameObject		_BtnOk;
	public	TextMesh		_TxtOk;
	public	GameObject		_BtnNg;
	public	TextMesh		_TxtNg;
	public	GameObject		_Title;
	public	TextMesh		_TxtTitle;
	public	TextMesh		_TxtMessage;
	private GameObject		mReceiveObj;
	private string			mReceiveMethod;
	private float			mViewTime = 0.4f;
	private bool			mAnswered = false;
	// -----------------------------------------------------------------------------

	// Functions -------------------------------------------------------------------
	public void initValue(GameObject pReceiveObj, string pReceiveMethod, string pTitle, string pMessage, bool pBtnType = true, string pOK = "はい", string pNG = "いいえ")
	{
		mReceiveObj = pReceiveObj;
		mReceiveMethod = pReceiveMethod;

		_TxtTitle.text	= pTitle;
		_TxtMessage.text = pMessage;
		_TxtOk.text	= pOK;
		_TxtNg.text	= pNG;

		// In single-button mode the OK button is centred and NG is hidden.
		if (pBtnType == false)
		{
			Vector3 lPosOk = _BtnOk.transform.localPosition;
			lPosOk.x = 0;
			_BtnOk.transform.localPosition = lPosOk;
			_BtnNg.SetActive(false);
		}
		
		iTween.ScaleFrom(gameObject, Vector3.zero, mViewTime);
	}

	private void receiveMessage(bool pSelectType)
	{
		// Blocks a second press during the 0.4-second closing animation, so the receiver gets
		// exactly one answer.
		if (mAnswered) return;
		mAnswered = true;

		// Sends true for OK and false for NG; DontRequireReceiver means a missing method raises no
		// error.
		mReceiveObj.SendMessage(mReceiveMethod, pSelectType, SendMessageOptions.DontRequireReceiver);

		iTween.FadeTo(gameObject, 0.0f, mViewTime);
		iTween.ScaleTo(gameObject, Vector3.zero, mViewTime);

		// Destruction is delayed by mViewTime so the closing tweens can finish.
		Destroy(gameObject, mViewTime);
	}

	public void actionBtnOK(GameObject pObject)
	{
		receiveMessage(true);
	}

	public void actionBtnNG(GameObject pObject)
	{
		receiveMessage(false);
	}
}
