/*
 * Shows a gun's stats before and after a union and animates its experience gauge. Awake records
 * the gauge's full scale, collapses it to zero width and positions the panel. setResultValues
 * fills every label, sets the gauge to the earlier experience fraction and computes the final
 * fraction. resultScreenFadeIn then slides the result box in, grows the gauge to that fraction
 * after fadeInTime, and reveals TouchObj once the box arrives. setResultValues reads the item
 * selection menu's sprite, so setGunUnionItemSelectionMenuCtrl must be called first.
 */
using UnityEngine;
using NodeInfo;
using DeviceInfo;

public class GunUnionResultCtrl : UnionResultBase {
	
	public TextMesh mName;
	public TextMesh mLevelAfter;
	public TextMesh mLimitBreakCountLeftAfter;
	public TextMesh mAttackAfter;
	public TextMesh mBulletAfter;
	public TextMesh mDartleSpeedAfter;
	public TextMesh mReloadSpeedAfter;
	public TextMesh mExpToGo;
	public GameObject mExpGauge;
	private Vector3 gaugeDefaultScale;
	public TextMesh mLevelBefore;
	public TextMesh mLimitBreakCountLeftBefore;
	public TextMesh mAttackBefore;
	public TextMesh mBulletBefore;
	public TextMesh mDartleSpeedBefore;
	public TextMesh mReloadSpeedBefore;
	public GameObject TouchObj;
	public GunsUnionItemSelectionMenuCtrl mGunUnionItemSelectionMenuCtrl;
	private bool isEvolving;
	
	void Awake() {
		// The default scale is captured before zeroing because it serves as the 100% width for the
		// fade-in target.
		gaugeDefaultScale = mExpGauge.transform.localScale;
		Vector3 newScale = gaugeDefaultScale;
		newScale.x *= 0;
		mExpGauge.transform.localScale = newScale;
		setPosition();
	}
	
	public void setGunUnionItemSelectionMenuCtrl(GunsUnionItemSelectionMenuCtrl pCtrl) {
		mGunUnionItemSelectionMenuCtrl = pCtrl;
	}
	
	public void resultScreenFadeIn() {
		// ViewTouchObj runs on this object when the box arrives. The gauge tween waits fadeInTime,
		// so it starts as the box finishes moving.
		iTween.MoveTo(mResultBox, iTween.Hash("position", resultBoxDefaultPosition, "time", fadeInTime, "oncomplete", "ViewTouchObj", "oncompletetarget", this.gameObject));
		iTween.ScaleTo(mExpGauge, iTween.Hash("x", gaugeDefaultScale.x * mGaugePercentage, "time", gaugeUpTime, "delay", fadeInTime));
	}
	
	float gaugeUpTime = 1;
	
	public void ViewTouchObj() {
		TouchObj.SetActive(true);
	}
	
	public void changeSpriteEvolving(GunEntity pGunEntity) {
		ResourcesManager mResourcesManager = GameCtrl.GetInstance().gameObject.GetComponent<ResourcesManager>();
		// Loads the evolved gun's sprite from the Guns bundle into mTarget's renderer
		// asynchronously.
		StartCoroutine(mResourcesManager.loadAssetBundle(mTarget.GetComponent<SpriteRenderer>(), "Guns", pGunEntity.mGunsGraphicResourceUrl, null, "callBackloadAssetBundle"));
	}
	
	public void setResultValues(GunEntity pCharacterAfter, GunEntity pCharacterBefore) {
		mName.text = pCharacterAfter.mGunsName;
		mTarget.GetComponent<SpriteRenderer>().sprite = mGunUnionItemSelectionMenuCtrl.mBaseGunSprite.sprite;
		
		mLevelAfter.text = "" + pCharacterAfter.tGunsLevel;
		// Remaining limit breaks are the maximum minus those used, e.g. 5 - 2 shows "残り3回".
		int limitLeftAfter = pCharacterAfter.limitBreakCountMax - pCharacterAfter.tGunsLimitBreakCount;
		mLimitBreakCountLeftAfter.text = "残り" + limitLeftAfter + "回";
		mAttackAfter.text = "" + pCharacterAfter.mGunLevelsAttack;
		mBulletAfter.text = "" + pCharacterAfter.mGunLevelsBullet;
		mDartleSpeedAfter.text = "" + pCharacterAfter.mGunLevelsDartleSpeed;
		mReloadSpeedAfter.text = "" + pCharacterAfter.mGunLevelsReloadSpeed;
		mLevelBefore.text = "" + pCharacterBefore.tGunsLevel;
		int limitLeftBefore = pCharacterBefore.limitBreakCountMax - pCharacterBefore.tGunsLimitBreakCount;
		mLimitBreakCountLeftBefore.text = "残り" + limitLeftBefore + "回";
		mAttackBefore.text = "" + pCharacterBefore.mGunLevelsAttack;
		mBulletBefore.text = "" + pCharacterBefore.mGunLevelsBullet;
		mDartleSpeedBefore.text = "" + pCharacterBefore.mGunLevelsDartleSpeed;
		mReloadSpeedBefore.text = "" + pCharacterBefore.mGunLevelsReloadSpeed;
		
		// The earlier experience is measured against the new level's maximum, e.g. 30 of 120 gives
		// 0.25, which is stored directly as the x scale. A maximum of 0 yields infinity or NaN
		// through float division rather than an exception.
		float beforeGaugePercentage = (float)pCharacterBefore.tGunsExp / (float)pCharacterAfter.mGunLevelsMaxExp;
		Vector3 newScale = gaugeDefaultScale;
		newScale.x = beforeGaugePercentage;
		mExpGauge.transform.localScale = newScale;
		
		// For example, 90 of 120 gives 0.75 for the fade-in target, and 30 is shown as experience
		// still needed.
		mGaugePercentage = (float)pCharacterAfter.tGunsExp / (float)pCharacterAfter.mGunLevelsMaxExp;
		Debug.Log("mGaugePercentage : " + mGaugePercentage);
		mExpToGo.text = "" + (pCharacterAfter.mGunLevelsMaxExp - pCharacterAfter.tGunsExp);
	}
}
