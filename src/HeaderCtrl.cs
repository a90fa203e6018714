/*
 * Draws the header bar. Each frame, Update calls setHeaderParams, which checks every feature's
 * _IsUse flag and, for those set, copies current values from the GameCtrl player and nowStamina
 * into text meshes, bitmap-number objects, or the x scale of the exp and stamina bars. Start must
 * run first, because it caches GameCtrl and each bar's authored x scale, which serves as the
 * full-bar width. Everything except the title is skipped while getPlayer returns null.
 */
using UnityEngine;

public class HeaderCtrl : MonoBehaviour {
	public TextMesh _TxtTitle;
	public TextMesh _TxtUserName;

	public GameObject _NumCoins;
	public GameObject _NumStone;

	public GameObject _TxtStamina;
	public GameObject _TxtStaminaMax;

	public GameObject _TxtOnlyStamina;

	public GameObject _TxtExp;
	public GameObject _TxtExpMax;

	public GameObject _TxtOnlyExp;

	public GameObject _TxtRank;
	public GameObject _BarExp;
	public GameObject _BarStamina;

	/// <summary>
	/// Authored full-width x scale of each bar, captured in Start; a bar's scale is this value
	/// times its filled fraction.
	/// </summary>
	private float mBarExpScaleX;
	private float mBarStaminaScaleX;

	private GameCtrl mGameCtrl;
	/// <summary>
	/// Starting values only; setStamina, setExp and the bar setters overwrite them before reading.
	/// </summary>
	private int mExp = 10000000;
	private int mStamina = 1000000;

    public bool _IsUseTitle;
    public bool _IsUseUserName;
    public bool _IsUseNumCoins;
    public bool _IsUseNumStones;
    public bool _IsUseStamina;
    public bool _IsUseExp;
    public bool _IsUseRank;
    public bool _IsUseBarExp;
    public bool _IsUseBarStamina;



	void Start() {
		setController();
		if (_IsUseBarExp) {
			mBarExpScaleX = _BarExp.transform.localScale.x;
		}

		if (_IsUseBarStamina) {
			mBarStaminaScaleX = _BarStamina.transform.localScale.x;
		}
	}

	private void setController() {
		mGameCtrl = GameCtrl.GetInstance();
		Debug.Log("mGameCtrl:" + mGameCtrl.gameObject.name);
	}

	/// <summary>
	/// Uses the first display component it finds: a TextMesh gets the decimal text, otherwise a
	/// BmpFontNum gets the number, and an object with neither only logs.
	/// </summary>
	public void setNumberToObject(GameObject pObj,int pInt) {
		if(pObj.GetComponent<TextMesh>()!=null) {
			pObj.GetComponent<TextMesh>().text = string.Empty+pInt;
		} else if(pObj.GetComponent<BmpFontNum>() != null) {
			pObj.GetComponent<BmpFontNum>().ChangeNum(pInt);
		} else {
			Debug.Log("NO TEXT OBJECT");
		}
	}

	private void setTitle() {
		_TxtTitle.text = mGameCtrl.getDisplayTitle();
	}

	private void setUserName() {
		_TxtUserName.text = mGameCtrl.getPlayer().playerName;
	}

	private void setNumCoins() {
		setNumberToObject(_NumCoins,mGameCtrl.getPlayer().coins);
	}

	private void setNumStones() {
		// Free and paid stones are shown as one total.
		setNumberToObject(_NumStone,(mGameCtrl.getPlayer().stone + mGameCtrl.getPlayer().paidStone));
	}

	private void setStamina() {
		mStamina = mGameCtrl.nowStamina;
		// When a single combined label is wired, it replaces the two separate number objects and
		// shows, for example, 30/50.
		if(_TxtOnlyStamina != null) {
			_TxtOnlyStamina.GetComponent<TextMesh>().text = mStamina + "/" + mGameCtrl.getPlayer().staminaMax;
		} else {
			setNumberToObject(_TxtStamina,mStamina);
			setNumberToObject(_TxtStaminaMax,mGameCtrl.getPlayer().staminaMax);
		}
	}

	private void setExp() {
		mExp = mGameCtrl.getPlayer().exp;
		if(_TxtOnlyExp != null) {
			_TxtOnlyExp.GetComponent<TextMesh>().text = mExp + "/" + mGameCtrl.getPlayer().expMax;
		} else {
			setNumberToObject(_TxtExp,mExp);
			setNumberToObject(_TxtExpMax,mGameCtrl.getPlayer().expMax);
		}

	}

	private void setRank() {
		setNumberToObject(_TxtRank,mGameCtrl.getPlayer().rank);
	}

	private void setBarExp() {
		mExp = mGameCtrl.getPlayer().exp;
		
		float pScaleX = 0.0f;
		// With expMax 0 the bar collapses to 0 instead of dividing. Example: authored scale 2, exp
		// 150 and expMax 600 give 2 × 0.25 = 0.5.
		if(mGameCtrl.getPlayer().expMax != 0) {
			pScaleX = mBarExpScaleX * (mExp / (float)mGameCtrl.getPlayer().expMax);
		}

		_BarExp.transform.localScale = changeScale(_BarExp, pScaleX);
	}

	private void setBarStamina() {
		mStamina = mGameCtrl.nowStamina;

		float pScaleX;
		// Stamina below 1 shows an empty bar; otherwise the exp-bar ratio applies, e.g. authored
		// scale 4 with stamina 30 of 60 gives 2.
		if (mStamina < 1) {
			pScaleX = 0.0f;
		} else {
			pScaleX = mBarStaminaScaleX * (mStamina / (float)mGameCtrl.getPlayer().staminaMax);
		}
		_BarStamina.transform.localScale = changeScale(_BarStamina, pScaleX);
	}

	public void setHeaderParams() {
		if(_IsUseTitle) {
			setTitle();
		}

		if(mGameCtrl.getPlayer() != null) {
			if(_IsUseUserName) {
				setUserName();
			}
            
            if (_IsUseNumCoins)
            {
                setNumCoins();
            }

            if (_IsUseNumStones)
            {
                setNumStones();
            }

			if(_IsUseStamina) {
				setStamina();
			}

			if(_IsUseExp) {
				setExp();
			}

			if(_IsUseRank) {
				setRank();
			}

			if(_IsUseBarExp) {
				setBarExp();
			}

			if(_IsUseBarStamina) {
				setBarStamina();
			}
		} else {
			Debug.Log("NO USER DATA");
		}
	}

	/// <summary>
	/// Refreshing every frame keeps the header current without any change notification.
	/// </summary>
	void Update() {
		setHeaderParams();
	}

	/// <summary>
	/// Returns the target's local scale with only x replaced, keeping y and z.
	/// </summary>
	private Vector3 changeScale(GameObject pTarget,float pScaleX) {
		Vector3 pVector3 = pTarget.transform.localScale;
		pVector3.x = pScaleX;
		return pVector3;
	}

}
