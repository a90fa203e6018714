/*
 * Runs the result screen after a union. Awake records the gauge scale, then setPosition records
 * the home positions and scales of the animated parts and moves them out of place: the character
 * to x 0, the result box 10 units right, the sprites 10 units up, and the gauge to zero width.
 * After setResultValues fills in the before and after text, the effect methods tween each part
 * back to its recorded place. resultScreenFadeIn slides the box in and grows the gauge. It later
 * calls checkSideStory with the love levels, and it turns on touchObj once the box arrives.
 */
using ErrorCtrlNameSpace;
using UnityEngine;

public class GirlUnionResultCtrl : MonoBehaviour
{
	public GameObject _baseCharacter;

	public GameObject magicCircle;

	/// <summary>
	/// This and the other private default positions and scales are recorded by setPosition, and the
	/// tweens return to them.
	/// </summary>
	private Vector3 baseCharacterDefaultPosition;

	public GameObject mResultBox;

	public GameObject touchObj;

	private Vector3 resultBoxDefaultPosition;

	public TextMesh mName;

	public TextMesh mLevelAfter;

	public TextMesh mAtkAfter;

	public TextMesh mLoveLevelAfter;

	public TextMesh mExpToGo;

	public GameObject mExpGauge;

	private Vector3 gaugeDefaultScale;

	public TextMesh mLevelBefore;

	public TextMesh mAtkBefore;

	public TextMesh mLoveLevelBefore;

	public GameObject mSuccessSprite;

	private Vector3 successSpriteDefaultPosition;

	private Vector3 successSpriteDefaultScale;

	public GameObject mLevelUpSprite;

	public GameObject mLoveLevelUpSprite;

	private Vector3 levelUpSpritesDefaultPosition;

	private Vector3 levelUpSpritesDefaultScale;

	public GirlUnionTopCtrl mMainCtrl;

	private int mMCharactersId;

	private bool isSideStoryUnlocked;

	/// <summary>
	/// The experience fraction from getExpPercentage. resultScreenFadeIn multiplies it into the
	/// gauge's default x scale: 0.4 with a default x of 2 gives 0.8.
	/// </summary>
	private float mGaugePercentage;

	/// <summary>
	/// Seconds used as the duration of almost every tween here, and as the gauge's start delay.
	/// </summary>
	private float fadeInTime = 0.5f;

	public float waitingTime = 2f;

	private float gaugeUpTime = 1f;

	private void Awake()
	{
		this.gaugeDefaultScale = this.mExpGauge.transform.localScale;
		// setPosition needs gaugeDefaultScale already stored, because it uses it to set the gauge
		// to zero width.
		this.setPosition();
	}

	private void test()
	{
		this.levelUpEffect((bool)this.mLevelUpSprite);
	}

	/// <summary>
	/// Calling this again while the parts are still out of place would record the shifted positions
	/// as the new defaults, and the tweens would then no longer return to the real layout.
	/// </summary>
	public void setPosition()
	{
		this.baseCharacterDefaultPosition = this._baseCharacter.transform.position;
		this.resultBoxDefaultPosition = this.mResultBox.transform.position;
		this.successSpriteDefaultScale = this.mSuccessSprite.transform.localScale;
		this.successSpriteDefaultPosition = this.mSuccessSprite.transform.position;
		this.levelUpSpritesDefaultScale = this.mLevelUpSprite.transform.localScale;
		this.levelUpSpritesDefaultPosition = this.mLevelUpSprite.transform.position;
		// Only x changes to 0; y and z stay, and moveChara tweens the character back to the
		// recorded position.
		Vector3 v = this.baseCharacterDefaultPosition;
		v.x = 0f;
		this._baseCharacter.transform.position = v;
		// Translate moves relative to the current position, in the object's local axes by default.
		this.mResultBox.transform.Translate(Vector3.right * 10f);
		this.mSuccessSprite.transform.Translate(Vector3.up * 10f);
		this.mLevelUpSprite.transform.Translate(Vector3.up * 10f);
		// The love-level sprite has no recorded position of its own; levelUpEffect moves either
		// sprite to mLevelUpSprite's recorded position.
		this.mLoveLevelUpSprite.transform.Translate(Vector3.up * 10f);
		Vector3 localScale = this.gaugeDefaultScale;
		// Multiplying x by 0 starts the gauge empty while keeping its y and z scale.
		localScale.x *= 0f;
		this.mExpGauge.transform.localScale = localScale;
	}

	public void setMainCtrl(GirlUnionTopCtrl pCtrl)
	{
		this.mMainCtrl = pCtrl;
	}

	public void setSpritesAndPosition(Sprite pSprite, Vector3 pPosition)
	{
		this._baseCharacter.GetComponent<SpriteRenderer>().sprite = pSprite;
	}

	public void setResultValues(CharacterEntity pCharacterAfter, CharacterEntity pCharacterBefore, bool pIsLevelUp = false, bool pIsLoveLevelUp = false)
	{
		this.mMCharactersId = pCharacterAfter.mCharactersId;
		this.mName.text = pCharacterAfter.mCharactersName;
		this.mLevelAfter.text = string.Empty + pCharacterAfter.tCharactersLevel;
		this.mAtkAfter.text = string.Empty + pCharacterAfter.tCharactersAttack;
		this.mLoveLevelAfter.text = string.Empty + pCharacterAfter.tCharactersLoveLevel;
		this.mLevelBefore.text = string.Empty + pCharacterBefore.tCharactersLevel;
		this.mAtkBefore.text = string.Empty + pCharacterBefore.tCharactersAttack;
		this.mLoveLevelBefore.text = string.Empty + pCharacterBefore.tCharactersLoveLevel;
		CharacterDataCtrl characterDataCtrl = new CharacterDataCtrl();
		// The gauge is based on the state after the union, not the state before.
		this.mGaugePercentage = characterDataCtrl.getExpPercentage(pCharacterAfter);
		Debug.Log("mGaugePercentage : " + this.mGaugePercentage);
		// Experience still needed for the next level is max minus current: 100 and 65 give "35".
		this.mExpToGo.text = string.Empty + (pCharacterAfter.mCharacterLevelsMaxExp - pCharacterAfter.tCharactersExp);
	}

	public void checkSideStory()
	{
		// Reads back the text that setResultValues wrote, so that method must run first. Any text
		// that is not a number throws FormatException.
		int num = int.Parse(this.mLoveLevelAfter.text);
		int num2 = int.Parse(this.mLoveLevelBefore.text);
		// Passes the love level before the union, then the level after it.
		GameCtrl.GetInstance().checkSideStory(this.mMCharactersId, num2, num, base.gameObject);
	}

	private void callBackSideStoryUnlocked()
	{
		base.gameObject.GetComponent<TouchUpCtrl>().enabled = true;
	}

	public void moveChara()
	{
		iTween.MoveTo(this._baseCharacter, iTween.Hash(new object[]
		{
			"position",
			this.baseCharacterDefaultPosition,
			"time",
			this.fadeInTime,
			"easetype",
			iTween.EaseType.easeInCubic
		}));
		// The tween takes fadeInTime (0.5 s), and the magic circle appears by name 2 s after this
		// call.
		base.Invoke("setMagicCircleVisible", 2f);
	}

	private void setMagicCircleVisible()
	{
		this.magicCircle.SetActive(true);
	}

	public void successEffect()
	{
		iTween.MoveTo(this.mSuccessSprite, iTween.Hash(new object[]
		{
			"position",
			this.successSpriteDefaultPosition,
			"time",
			this.fadeInTime
		}));
		// ScaleFrom jumps to twice the default scale and eases back to the current scale.
		iTween.ScaleFrom(this.mSuccessSprite, iTween.Hash(new object[]
		{
			"scale",
			this.successSpriteDefaultScale * 2f,
			"time",
			this.fadeInTime,
			"easetype",
			iTween.EaseType.easeInOutElastic
		}));
	}

	/// <summary>
	/// The flag only picks which sprite is animated. The sprite fades in, moves to the recorded
	/// position and shrinks from a large scale. Then, after waitingTime, it scales to 5x and fades
	/// to alpha 0 at the same time.
	/// </summary>
	public void levelUpEffect(bool isLevelUp = true)
	{
		GameObject gameObject;
		if (isLevelUp)
		{
			gameObject = this.mLevelUpSprite;
		}
		else
		{
			gameObject = this.mLoveLevelUpSprite;
		}
		// Plays sound effect 11 at volume 1 through the shared game controller's audio object.
		GameCtrl.GetInstance()._Audio.GetComponent<AudioCtrl>().playSE(11, 1f);
		iTween.FadeFrom(gameObject, iTween.Hash(new object[]
		{
			"alpha",
			1,
			"time",
			this.fadeInTime,
			"easetype",
			iTween.EaseType.easeOutElastic
		}));
		iTween.MoveTo(gameObject, iTween.Hash(new object[]
		{
			"position",
			this.levelUpSpritesDefaultPosition,
			"time",
			this.fadeInTime,
			"easeType",
			iTween.EaseType.easeInExpo
		}));
		// The starting size is based on the success sprite's default scale, multiplied by 10.
		iTween.ScaleFrom(gameObject, iTween.Hash(new object[]
		{
			"scale",
			this.successSpriteDefaultScale * 10f,
			"time",
			this.fadeInTime,
			"easetype",
			iTween.EaseType.easeInExpo
		}));
		iTween.ScaleTo(gameObject, iTween.Hash(new object[]
		{
			"scale",
			this.levelUpSpritesDefaultScale * 5f,
			"time",
			this.fadeInTime,
			"delay",
			this.waitingTime,
			"easetype",
			iTween.EaseType.easeOutElastic
		}));
		iTween.FadeTo(gameObject, iTween.Hash(new object[]
		{
			"alpha",
			0,
			"time",
			this.fadeInTime,
			"delay",
			this.waitingTime,
			"easetype",
			iTween.EaseType.easeOutElastic
		}));
	}

	public void resultScreenFadeIn()
	{
		iTween.MoveTo(this.mResultBox, iTween.Hash(new object[]
		{
			"position",
			this.resultBoxDefaultPosition,
			"time",
			this.fadeInTime,
			"oncomplete",
			"OnCompleteResult",
			"oncompletetarget",
			base.gameObject
		}));
		// Delayed by fadeInTime so the gauge grows after the box has slid in; the growth lasts
		// gaugeUpTime.
		iTween.ScaleTo(this.mExpGauge, iTween.Hash(new object[]
		{
			"x",
			this.gaugeDefaultScale.x * this.mGaugePercentage,
			"time",
			this.gaugeUpTime,
			"delay",
			this.fadeInTime
		}));
		// Fires gaugeUpTime (1 s) after this call, while the gauge tween, which starts at 0.5 s,
		// is still running until 1.5 s.
		base.Invoke("checkSideStory", this.gaugeUpTime);
	}

	private void OnCompleteResult()
	{
		// Reached from the result box tween's oncomplete, so the touch object becomes active only
		// once the box is in place.
		this.touchObj.SetActive(true);
	}
}
