/*
 * Runs one team member in a battle. It tracks her ammo and refills it while her position on the
 * team's path is in reload area 2: gradually in normal play, all at once in fever. It also picks
 * her shot interval from the fever and skill state, charges and drains her skill power, and moves
 * her along the path by a 0 to 1 fraction. Most work needs the TeamGirlsCtrl reference, which is
 * set by setTeamGirlsCtrl or setPercentPos. setParams copies stats from a CharacterEntity and
 * starts three costume loads. Each load waits on the shared assetLoadFlg, which
 * completeAssetBundle sets.
 */
using UnityEngine;
using System.Collections;

public class BattleGirlCtrl : MonoBehaviour {

	private float reloadTimeMax = 1.5f;
	/// <summary>
	/// Reload progress needed for one bullet. With reloadSpeed 5, each frame adds deltaTime * 5 *
	/// 0.4 = 2 * deltaTime, so one bullet arrives every 0.5 seconds.
	/// </summary>
	private float reloadTimeValueMax = 1f;

	/// <summary>
	/// Skill power added per skill item, and also the drain per second while the skill runs. Five
	/// items fill the 100 cap, and a full bar drains in 5 seconds.
	/// </summary>
	private const float SKILL_CHARGE_VALUE_PER_SKILL_ITEM = 20f;

	public Material sprite_Custom;

	public GameObject _SDCharactor;
	public Animator _SDCharaAnimtor;
	public TeamGirlsCtrl _TeamGirlsCtrl;

	public ShootingCtrl shootingCtrl;
	public GameObject _cutInImg;

	public BtnSlotCtrl _btnSlotCtrl;
	public SkillCtrl skillCtrl;

	/// <summary>
	/// Fraction along the team path, from 0 to 1. rotating wraps it and iTween.PointOnPath turns it
	/// into a world position.
	/// </summary>
	public float percentPos;

	public GameObject bullet;
	public GameObject[] bullets;

	public ConstTable.GunType GunType;
	public int bullet_max;
	public int bullet_now;
	public float shotIntervalTime = 0;
	public float reloadSpeed = 0;
	public float impactValue = 0;
	public float skillPower = 0;

	public ConstValues.ATTRIBUTE attribute;
	
	public CharacterEntity mCharacterEntity;

	public bool isSkillReady;
	public bool isSkillActivating;

	public GameObject _gaugeReload;

	private float reloadTime = 0;

	private Vector3[] path;
	public Sprite[] _girlSprites;
	public Sprite[] _girlDamageSprites;

	public GameObject _girl;
	public GameObject _auraEffect;

	public GameObject bulletNumberObj;
	private Vector3 bulletTextDefaultScale;

	public GameObject aseriAnimation;
	private bool isChargingStarted;

	public bool isSkillActive = false;
	public bool isAnimation = false;
	private bool isSetCharacter = false;
	public int SpriteNo;
	public GameObject slashObj;
	public GameObject[] currentNumberSpriteObj;
	public SpriteRenderer[] currentNumberSpritRenderer;
	
	public GameObject[] maxNumberSpriteObj;
	public SpriteRenderer[] maxNumberSpritRenderer;
	
	public BmpFontNum numBulletBmp;
	public BmpFontNum maxBulletBmp;
	
	public Sprite[] numberWhite;
    public Sprite[] numberRed;
	public Sprite[] numberGreen;
	private Sprite[] setColorSprite;

	private Animator _auraEffectAnimator;
	public RuntimeAnimatorController[] AuraEffect;
	private float gaugeReloadDefaultScale;
	private float reloadTimeValue;
	private DLManager mDLManager;
	private DataCtrl mDataCtrl;
	private Vector3 tmpPosition;
	private bool assetLoadFlg;

	public SkillCtrl _skillCtrl;
	private Color charaColor;

	void Awake(){
		shootingCtrl = GetComponent<ShootingCtrl>();
		skillCtrl = GetComponent<SkillCtrl>();
	}
	
	void Start (){
		isSkillActive = false;

		setColorSprite = new Sprite[11];
		setColorSprite = numberWhite;

		// Default scales are captured here so the reload gauge and the bullet text scale relative
		// to their authored size.
		gaugeReloadDefaultScale = _gaugeReload.transform.localScale.x;

		bulletTextDefaultScale = bulletNumberObj.transform.localScale;

		if(_skillCtrl == null)
		{
			if(GetComponent<SkillCtrl>() != null)
			{
				_skillCtrl = GetComponent<SkillCtrl>();
			}
			else
			{
				Debug.Log("No skillCtrl attached");
			}
		}

		// The magazine starts full, so the first updateText shows the ready (non-empty) state.
		bullet_now = bullet_max;
		updateText();
	}

	/// <summary>
	/// Points the skill controller and the touch receiver at the battle manager. skillCtrl must
	/// already be fetched, which Awake does.
	/// </summary>
	public void setTeamGirlsCtrl(TeamGirlsCtrl pteamGirlCtrl){
		_TeamGirlsCtrl = pteamGirlCtrl;
		skillCtrl._BattleGameManager = _TeamGirlsCtrl._battleGameManager;
		_girl.GetComponent<TouchUpCtrl>()._RecvObject = _TeamGirlsCtrl._battleGameManager.gameObject;
	}
	
	/// <summary>
	/// The order each frame is: reload, then the shot interval, then the skill drain. Reloading and
	/// the interval run even before startFlg is set; only the skill drain waits for it.
	/// </summary>
	void Update () {
		
		// Debug key: fills skill power directly, without setting isSkillReady.
		if(Input.GetKeyDown("s")){
			skillPower = 100;
		}
	
		if(_TeamGirlsCtrl != null)
		{
			if(!_TeamGirlsCtrl.feverManager.isFeverMode == true)
			{
				reloadCheck();
			}
			else
			{
				_reloadCheck();
			}
			
			checkAndSetIntervalTime();
			
			if(!_TeamGirlsCtrl.startFlg)
			{
				return;
			}
			
			if(isSkillActivating)
			{
				// The flag clears once power hits zero, but the drain below still runs this frame;
				// substractSkillPower clamps it at 0.
				if(skillPower <= 0)
				{
					isSkillActivating = false;
				}
				
				skillTimerCount(Time.deltaTime);
			}

		}
	}

	#region Reload Logic

	/// <summary>
	/// Gradual reload in normal play: it runs only while the magazine is not full and the team
	/// controller reports area 2 for this position.
	/// </summary>
	void reloadCheck(){
		if(bullet_now >= bullet_max)
		{
			return;
		}
		
		if(_TeamGirlsCtrl.checkArea(percentPos) == 2){
			addReloadTime();
		}
	}
	
	void addReloadTime(){
		setColorSprite = numberWhite;
		// Example: with reloadSpeed 10 at 60 fps, each frame adds about 0.067, so a bullet arrives
		// roughly every 15 frames. The leftover above 1 carries over, and at most one bullet is
		// added per frame.
		reloadTimeValue += Time.deltaTime * reloadSpeed * 0.4f;

		if (reloadTimeValue >= reloadTimeValueMax) {
			reloadTimeValue = reloadTimeValue - reloadTimeValueMax;
			bullet_now++;
			
			// A full magazine triggers reloadAction, which plays the green pulse animation.
			if (bullet_now >= bullet_max) {
				reloadAction();
			}
		}
		
		updateText();
	}

	void updateGaugeReload(){
		// Gauge width is the reloadTime to reloadTimeMax ratio times the default width. For
		// example, 0.75 / 1.5 gives half width.
		iTween.ScaleUpdate(_gaugeReload,iTween.Hash("time",0.5f,"x",(reloadTime/reloadTimeMax) * gaugeReloadDefaultScale));
	}
	
	/// <summary>
	/// Shows green digits, grows the bullet text to double size over 0.5 s and back over 0.5 s,
	/// then redraws in white. Index 10 of each number sprite set is the slash.
	/// </summary>
	IEnumerator ReloadAnimation()
	{
		_TeamGirlsCtrl.reloadSound();
		// StartCoroutine runs this far before its first yield, so a caller's updateText right
		// after it draws the digits in green.
		setColorSprite = numberGreen;
		
		float reloadTextTime = 0.5f;
		iTween.ScaleTo(bulletNumberObj,iTween.Hash("time",reloadTextTime,"scale",bulletTextDefaultScale * 2f));
		yield return new WaitForSeconds(reloadTextTime);
		iTween.ScaleTo(bulletNumberObj,iTween.Hash("time",reloadTextTime,"scale",bulletTextDefaultScale * 1f));
		yield return new WaitForSeconds(reloadTextTime);
		
		setColorSprite = numberWhite;

		if(slashSpriteRenderer == null)
		{
			slashSpriteRenderer = slashObj.GetComponent<SpriteRenderer>();
		}

		slashSpriteRenderer.sprite = setColorSprite[10];
		numBulletBmp.numSprite = setColorSprite;
		maxBulletBmp.numSprite = setColorSprite;
		numBulletBmp.ChangeNum(bullet_now);
		maxBulletBmp.ChangeNum(bullet_max);
	}

	#endregion

	#region Set Status

	/// <summary>
	/// Does nothing when prefabs come from Resources. The SD prefab, cut-in sprite and button icon
	/// are all started in the same frame. Each coroutine waits until the loader is idle before
	/// requesting its bundle.
	/// </summary>
	public void setSdChara(){
		mDataCtrl = new DataCtrl ();
		GameCtrl mGameCtrl = GameCtrl.GetInstance ();

		if (mGameCtrl.isPrefabFromResources == false) {
			int costumeId = mCharacterEntity.costumeEntity.mCostumesId;


			Debug.Log("t_costume_id=" + mCharacterEntity.costumeEntity.tCostumesId + "\ncostumeId = " + costumeId);
			DataCtrl dataCtrl = new DataCtrl ();

			// The current SD position is saved so that the loaded SD prefab appears at the same
			// spot.
			tmpPosition = _SDCharactor.transform.position;


			//SD
			string path1 = dataCtrl.getCostumeResourcePath (costumeId, "sd");
			StartCoroutine (loadAssetSd (path1));

			_TeamGirlsCtrl.GirlsCutInObject[mCharacterEntity.tTeamMembersPosition].SetActive (true);

			//CutIn
			path1 = dataCtrl.getCostumeResourcePath (costumeId, "cutin");
			StartCoroutine (loadAssetCutin (path1));


			//Button
			path1 = dataCtrl.getCostumeResourcePath (costumeId, "icon");
			StartCoroutine (loadAssetIcon (path1));
		}
	}

	public void completeAssetBundle(){
		assetLoadFlg = true;
	}

	IEnumerator loadAssetSd(string pPath){
		DLManager mDLManager = Singleton<DLManager>.GetInstance ();
		
		string path = mDLManager.getFilePath ("Costumes", pPath); 
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		
		// Waits for any other bundle load to finish. Then it clears the flag, requests this bundle
		// with this object as the receiver, and polls until completeAssetBundle sets the flag
		// again.
		while (assetCtrl.LoadAssetFlg ) {
			yield return null;
		}
		
			assetLoadFlg = false;
			assetCtrl.LoadAssetBundle (path, gameObject);
			
			while(!assetLoadFlg){
				yield return null;
			}
		
		_SDCharactor = (GameObject)Instantiate (assetCtrl.mAssetBundle.mainAsset);
		assetCtrl.assetUnLoad (false);
		
		_SDCharactor.transform.position = tmpPosition;
		_SDCharactor.transform.parent = transform;
		
		if (_SDCharaAnimtor == null) {
			_SDCharaAnimtor = _SDCharactor.GetComponent<Animator> ();
		}
		
		SpriteRenderer bodyTex = _SDCharactor.GetComponent<SpriteRenderer> ();
		bodyTex.material = sprite_Custom;
		// 0.5 grey is the resting tint; resetColor restores it after the item flash.
		bodyTex.color = new Color (0.5f, 0.5f, 0.5f, 1f);
		Resources.UnloadUnusedAssets();
		
	}
	
	IEnumerator loadAssetCutin(string pPath){
		DLManager mDLManager = Singleton<DLManager>.GetInstance ();
		
		string path = mDLManager.getFilePath ("Costumes", pPath);
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		
		while (assetCtrl.LoadAssetFlg ) {
			yield return null;
		}
		
			assetLoadFlg = false;
			assetCtrl.LoadAssetBundle (path, gameObject);
			
			while(!assetLoadFlg){
				yield return null;
			}

		// The cut-in object is chosen by the character's team slot, so the entity must be set
		// before this runs.
		SpriteRenderer cutinSprite = _TeamGirlsCtrl.GirlsCutInObject[mCharacterEntity.tTeamMembersPosition].GetComponent<SpriteRenderer>();
		cutinSprite.sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
		assetCtrl.assetUnLoad(false);
		cutinSprite.material = sprite_Custom;

		cutinSprite.color = new Color(0.5f,0.5f,0.5f,1f);
		_cutInImg = _TeamGirlsCtrl.GirlsCutInObject [mCharacterEntity.tTeamMembersPosition];
		Resources.UnloadUnusedAssets();
	}
	
	
	IEnumerator loadAssetIcon(string pPath){
		DLManager mDLManager = Singleton<DLManager>.GetInstance ();
		
		string path = mDLManager.getFilePath ("Costumes", pPath);
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		
		while (assetCtrl.LoadAssetFlg ) {
			yield return null;
		}
		
			assetLoadFlg = false;
			assetCtrl.LoadAssetBundle (path, gameObject);
			
			while(!assetLoadFlg){
				yield return null;
			}
			
			SpriteRenderer iconSprite = _btnSlotCtrl._BtnCharacter.GetComponent<SpriteRenderer>();
			iconSprite.sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
			assetCtrl.assetUnLoad(false);
			iconSprite.material = sprite_Custom;
			iconSprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			Resources.UnloadUnusedAssets();
			// Clears the download flag once the icon, the last of the three requested assets, has
			// been applied.
			mDLManager.GetDownloadFlg = false;
		
	}
	
	/// <summary>
	/// Must run after the team controller is known, because setSdChara and the cut-in loader index
	/// into it.
	/// </summary>
	public void setParams(CharacterEntity pCharacter){
		Debug.Log("------"+pCharacter.mCharactersName );
		string sLen = pCharacter.mCharactersName;
		mCharacterEntity = pCharacter;

		setSdChara();

		// Capacity is gun bullets plus costume bullets. Zero or less falls back to 30 below.
		bullet_max = mCharacterEntity.gunEntity.mGunLevelsBullet + mCharacterEntity.costumeEntity.mCostumeLevelsBullet;
		Debug.Log ("bullet_max:" + mCharacterEntity.gunEntity.mGunLevelsBullet);
		GunType = mCharacterEntity.gunEntity.gunTypeEnum; 
		
		name = mCharacterEntity.mCharactersName;
		impactValue = mCharacterEntity.gunEntity.bulletAttack;
		attribute = (ConstValues.ATTRIBUTE)mCharacterEntity.costumeEntity.mCostumesColor;

		// Example: gun reload 30 plus costume 20, divided by 10, gives 5. A total of zero or less
		// falls back to 100.
		reloadSpeed = (mCharacterEntity.gunEntity.mGunLevelsReloadSpeed + mCharacterEntity.costumeEntity.mCostumeLevelsReloadSpeed)/10f;
		if (reloadSpeed <= 0)
			reloadSpeed = 100;
		
		if (bullet_max <= 0)
			bullet_max = 30;

		bullet_now = bullet_max;
		
		numBulletBmp.numSprite = setColorSprite;
		maxBulletBmp.numSprite = setColorSprite;
		numBulletBmp.ChangeNum(bullet_now);
		maxBulletBmp.ChangeNum(bullet_max);

		if(_auraEffectAnimator == null)
		{
			_auraEffectAnimator = _auraEffect.GetComponent<Animator>();
		}

		// The attribute is 1-based against the controller array: attribute 1 uses AuraEffect[0],
		// so the attribute must be at least 1.
		_auraEffectAnimator.runtimeAnimatorController = AuraEffect[(int)attribute - 1];
	}

	#endregion

	#region Auto Scroll Control

	/// <summary>
	/// Also picks up TeamGirlsCtrl from the parent, so this call alone is enough for the path-based
	/// methods.
	/// </summary>
	public void setPercentPos( float pPercentPos ){
		_TeamGirlsCtrl = transform.parent.GetComponent<TeamGirlsCtrl>();
		Debug.Log ("_TeamGirlsCtrl.path" + _TeamGirlsCtrl.path);
		Debug.Log ("pPercentPos ::::" + pPercentPos + transform.position);
		transform.position = iTween.PointOnPath( _TeamGirlsCtrl.path , pPercentPos);
		percentPos = pPercentPos;
	}
	
	public void rotating( float h ){
		
		if(_TeamGirlsCtrl != null)
		{
			// Example: rotateSpeed 1, h 1 and deltaTime 1/60 give speed 1, so percentPos moves
			// 0.01 per frame. The factor 60 keeps the speed per second the same at any frame rate.
			float speed = _TeamGirlsCtrl.rotateSpeed * h * Time.deltaTime * 60f;
			
			percentPos += speed / 100;
			
			// Wraps around the path: 1.02 becomes 0.02 and -0.03 becomes 0.97. Exactly 0 becomes
			// 1.
			if(percentPos >= 1)
			{
				float tempPos = percentPos - 1;
				percentPos = 0 + tempPos;
			}
			else if(percentPos <= 0)
			{
				float tempPos = percentPos;
				percentPos = 1 + tempPos;
			}
			
			GetPos();
		}
	}
	
	void GetPos(){
		transform.position = iTween.PointOnPath(_TeamGirlsCtrl.path, percentPos);
	}
	
	public float fixValue;
	
	/// <summary>
	/// Called repeatedly to ease percentPos toward a slot on a 12.5 percent (1/8) grid. Each call
	/// moves fixSpeed * deltaTime / 100 and clamps at the target. It returns at once when already
	/// at the target or exactly on a grid point.
	/// </summary>
	public void autoFix(){
		
		if(percentPos == fixValue)return;
		float posOne = Mathf.Round(percentPos * 100f / 12.5f);
		float temp = 	(percentPos * 100f) % 12.5f;
		
		if(temp == 0) return;
		
		// Example: 0.36 gives 36 / 12.5 = 2.88, rounded to 3, with a remainder of 11. Since 11 is
		// at least 6.5, the target is 0.375 and the position rises toward it. Below 6.5, the
		// target is one slot below posOne.
		if(temp >= 6.5f)
		{
			
			fixValue = (posOne * 12.5f) / 100f;
			percentPos += Time.deltaTime * _TeamGirlsCtrl.fixSpeed / 100f;
			if(percentPos >= fixValue){
				percentPos = fixValue;
			}
			
		}
		else
		{
			
			fixValue = ((posOne - 1f) *  12.5f) / 100f;
			percentPos -= Time.deltaTime * _TeamGirlsCtrl.fixSpeed / 100f;
			
			if(percentPos <= fixValue){
				percentPos = fixValue;
			}
			
		}
	}

	#endregion

	#region UI Control

	public SpriteRenderer slashSpriteRenderer;
	
	/// <summary>
	/// Zero or fewer bullets clamps to 0, shows the aseri animation, hides the aura and draws red
	/// digits. Otherwise it hides the animation and shows the aura, keeping the current colour set.
	/// Digits redraw there only while charging has not started.
	/// </summary>
	public void updateText(){
		
		if (bullet_now <= 0) {
			bullet_now = 0;
			aseriAnimation.renderer.enabled = true;
			_auraEffect.SetActive(false);
			setColorSprite = numberRed;

			if(slashSpriteRenderer == null)
			{
				slashSpriteRenderer = slashObj.GetComponent<SpriteRenderer>();
			}
			slashSpriteRenderer.sprite = setColorSprite[10];

			if (!isChargingStarted) {
				int temp1 = bullet_now / 10;
				int temp2 = bullet_now % 10;
				
				numBulletBmp.numSprite = setColorSprite;
				maxBulletBmp.numSprite = setColorSprite;


				numBulletBmp.ChangeNum(bullet_now);
				maxBulletBmp.ChangeNum(bullet_max);
			} else {
				int temp1 = bullet_now / 10;
				int temp2 = bullet_now % 10;
				
				numBulletBmp.numSprite = setColorSprite;
				maxBulletBmp.numSprite = setColorSprite;
				numBulletBmp.ChangeNum(bullet_now);
				maxBulletBmp.ChangeNum(bullet_max);

			}
		} else {
			
			if(slashSpriteRenderer == null)
			{
				slashSpriteRenderer = slashObj.GetComponent<SpriteRenderer>();
			}
			slashSpriteRenderer.sprite = setColorSprite[10];

			if(aseriAnimation != null){
				aseriAnimation.renderer.enabled = false;
			}
				
			_auraEffect.SetActive(true);
			if (!isChargingStarted) {
				int temp1 = bullet_now / 10;
				int temp2 = bullet_now % 10;
				
				numBulletBmp.numSprite = setColorSprite;
				maxBulletBmp.numSprite = setColorSprite;
				numBulletBmp.ChangeNum(bullet_now);
				maxBulletBmp.ChangeNum(bullet_max);
			}
		}
	}
	
	/// <summary>
	/// In fever mode, reaching area 2 refills the whole magazine at once instead of bullet by
	/// bullet.
	/// </summary>
	private void _reloadCheck(){
		if(bullet_now >= bullet_max)
		{
			return;
		}
		
		if(_TeamGirlsCtrl.checkArea(percentPos) == 2){
			
			reloadAction();
			
		}
	}
	
	private void reloadAction(){
		bullet_now = bullet_max;
		StartCoroutine(ReloadAnimation());
		updateText();
	}

	#endregion

	#region Shot & Interval Control

	/// <summary>
	/// Interval is 100 / dartle speed. For example, 200 gives 0.5 s. A dartle speed of 0 gives an
	/// infinite interval.
	/// </summary>
	private float setShotInterval()
	{
		float tmpInterVal = mCharacterEntity.gunEntity.mGunLevelsDartleSpeed/100f;
		tmpInterVal = 1f/tmpInterVal;
		
		return tmpInterVal;
	}
	private float setFeverTimeInterval()
	{
		float fevererdShootingValue = setShotInterval() * 0.75f;
		return fevererdShootingValue;
	}
	
	private float setSkillTimeInterval()
	{
		const float FASTER_THAN_BASE = 0.8f;
		float fasterShootingValue = setShotInterval() * FASTER_THAN_BASE;
		return fasterShootingValue;
	}

	private void checkAndSetIntervalTime()
	{
		// Fever takes priority over the skill. With a base interval of 0.5, fever gives 0.375 and
		// the skill gives 0.4.
		if(_TeamGirlsCtrl.feverManager.isFeverMode)
		{
			shotIntervalTime = setFeverTimeInterval();
		}
		else if(isSkillActivating)
		{
			shotIntervalTime = setSkillTimeInterval();
		}
		else
		{
			shotIntervalTime = setShotInterval();
		}
	}

	#endregion


	#region Skill Control

	private float getSkillPowerValue()
	{
		float pAddValue = SKILL_CHARGE_VALUE_PER_SKILL_ITEM;
		pAddValue = SKILL_CHARGE_VALUE_PER_SKILL_ITEM;

		return pAddValue;
		
	}
	
	/// <summary>
	/// Type 0 adds 20 skill power unless the skill is running, and always plays the effect. Type 1
	/// gives a coin. Type 2 adds one block of fever points, FEVER_POINT_MAX / FEVER_POINT_BLOCK.
	/// Any other type is only reported.
	/// </summary>
	public void getItem(int pItemType){
		
		_TeamGirlsCtrl._battleGameManager.itemGetReport(pItemType);
		
		float pAddValue = getSkillPowerValue();
		
		switch(pItemType){
		case 0:
			if(isSkillActivating)
			{
				//スキル発動中は増えない
			}
			else
			{
				addSkillPower(pAddValue);
			}

			getSkillPowerMotion();
			break;
		case 1:
			_TeamGirlsCtrl.getCoin ();
			break;
		case 2:
			_TeamGirlsCtrl.feverManager.addFeverPoint(ConstValues.FEVER_POINT_MAX / ConstValues.FEVER_POINT_BLOCK);
			getFeverItemMotion();
			break;
		}
	}

	public void addSkillPower ( float pAddValue = 5 ) {

		Debug.Log ( "addSkillPower to" +  gameObject.name) ;
		skillPower += pAddValue;
		// Caps power at 100 and marks the skill ready. isSkillReady is not cleared here or
		// anywhere in this class.
		if (skillPower >= 100) {
			skillPower = 100;
			isSkillReady = true;
		}
	}
	void substractSkillPower(float pAddValue = 5) {
		skillPower -= pAddValue;
		if (skillPower <= 0) {
			skillPower = 0;
		}
	}

	
	/// <summary>
	/// The effect is parented to the girl so it follows her as she moves along the path.
	/// </summary>
	GameObject createSkillPowerFx(){
		Vector3 tmpPos = gameObject.transform.position;
		tmpPos += new Vector3( 0.5f, -0.1f, -0.1f );
		GameObject obj = Instantiate(_TeamGirlsCtrl._powerUpFx, tmpPos, _TeamGirlsCtrl._powerUpFx.transform.rotation) as GameObject;
		obj.transform.parent = gameObject.transform;
		return obj;
	}

	void getSkillPowerMotion(){
		
		GameObject obj = createSkillPowerFx();
		obj.SendMessage("SetTime", 1.3f );
		
	}
	
	void getFeverItemMotion()
	{
		GameObject obj = createSkillPowerFx();
		obj.SendMessage("SetTime", 1.3f );
		obj.GetComponent<SpriteRenderer>().color = Color.magenta;
	}
	
	/// <summary>
	/// Drains SKILL_CHARGE_VALUE_PER_SKILL_ITEM per second of elapsed time. At 60 fps that is about
	/// 0.33 per frame.
	/// </summary>
	void skillTimerCount( float pSkillTimer ){
		float pAddValue = pSkillTimer * SKILL_CHARGE_VALUE_PER_SKILL_ITEM;
		substractSkillPower( pAddValue );
	}
	
	/// <summary>
	/// Reports the skill, then delegates to _skillCtrl, which Start fills from this object when the
	/// inspector leaves it empty. isSkillActivating is not set here.
	/// </summary>
	public void activateSkill()
	{
		_TeamGirlsCtrl._battleGameManager.skillReport();

		if(_skillCtrl != null)
		{
			_skillCtrl.actionSkill();
		}
		else
		{
			Debug.Log("No skillCtrl attached");
		}
	}

	#endregion

	#region Animation Control

	public void startMotionNormal(){
	}
	
	public void startMotionForward(){
		Debug.Log ("Forward");
	}
	
	public void startMotionBack(){
		Debug.Log ("Back");
	}
	
	public void startMotionSmile(){
		Debug.Log ("Smile");
	}

	public void ShotAnimationStart()
	{
		_SDCharaAnimtor.SetTrigger("ShotbuttonTrigger");
	}
	
	public void startMotionCry(){
		Debug.Log ("Cry");
	}
	
	public void startMotionDamage(){
		Debug.Log ("Damage --SpriteNo : " + SpriteNo);
		// Slows the SD animator to half speed for the damage motion. It stays slow until
		// ResetAnimationSpeed is called.
		_SDCharaAnimtor.speed = 0.5f;
		_SDCharaAnimtor.SetTrigger("DamageTrigger");
	}

	public void ResetAnimationSpeed(){

		_SDCharaAnimtor.speed = 1;
	}

	public void createItemEffect() {
		// Brightens the SD sprite to 0.65 grey for 0.15 s before resetColor restores 0.5.
		_SDCharactor.GetComponent<SpriteRenderer>().color = new Color(0.65f, 0.65f, 0.65f);
		StartCoroutine ("resetColor");		
		// Only one item-get effect exists at a time. Pickups within its 0.65 s lifetime flash the
		// sprite but spawn no extra effect or slot animation.
		if (mItemGetEffect == null) {
			_btnSlotCtrl.getItemSlotAnimation();
			mItemGetEffect = (GameObject)Instantiate (_ItemGetEffect);
			mItemGetEffect.transform.parent = transform;
			StartCoroutine ("removeItemEffect");
		}
	}	
	
	public IEnumerator resetColor()
	{
		yield return new WaitForSeconds(0.15f);
		_SDCharactor.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
	}


    public IEnumerator removeItemEffect() {

        yield return new WaitForSeconds(0.65f);
        Destroy(mItemGetEffect);
    }

	public GameObject _ItemGetEffect;
	private GameObject mItemGetEffect;

    #endregion

    #region Other Methods

	/// <summary>
	/// Plays the reload animation and redraws the count without refilling the magazine.
	/// </summary>
	public void skillReloadAnimation(){
		StartCoroutine(ReloadAnimation());
		updateText();
	}
	#endregion
}
