// Stand-in for the Sc05Battle scene: the battle's named objects and inspector references (managers, girls' ring,
// monsters, HUD, buttons, cut-ins, result/shop/team windows) and the girl, monster, bullet and item prefabs, blank.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the Sc05Battle scene in code from blank objects: a root holding the scene controller
	/// and a Battle root whose children carry the managers, the cameras, the HUD, the cut-ins and
	/// the containers for monsters and items. Each component's inspector fields are then set by
	/// hand to those objects and to prefabs from GirlPrefab, BulletPrefab, MonsterPrefab,
	/// ResultWindowPrefab and Kit. Kit's Prefab runs the given builder on a fresh root, gives any
	/// BmpFontNum in it that has fewer than ten digit sprites a set of ten, then hands the root to
	/// Host.Prefab. Kit's Camera places each camera at z -100 as orthographic and tags BattleCamera
	/// MainCamera, which GameObject main-camera lookups depend on. The order of steps matters: the
	/// girl prefab exists before manager.bullets is read from its BattleGirlCtrl, and the shop list
	/// gets its magickShop child before it goes to Host.Prefab.
	/// </summary>
	static partial void Battle()
	{
		Root("Sc05Battle").AddComponent<BattleSceneCtrl>();
		// Everything the manager hides on a clear (it hides its own parent).
		Transform battle = Root("Battle").transform;
		GameObject bg = Child("Background", battle);
		Kit.Sprite("BackGround", bg.transform);
		Fill(Child("ParamSettings", battle).AddComponent<ParamSettingCtrl>());

		GameObject cameraUi = Kit.Camera("_Camera_UI", battle, false);
		Child("Gauge", cameraUi.transform);	// the fever gauge and the reload circle: only the tutorial's arrows find them
		Child("MagicCircle", battle);
		GameObject gameCtrlObj = Child("_GameCtrl", battle);
		GameObject managerObj = Child("_GameManager", battle);
		GameObject girlsObj = Child("GirlsCtrl", battle);
		GameObject monstersObj = Child("MonsterManager", battle);

		BattleGameManager manager = managerObj.AddComponent<BattleGameManager>();
		ItemManager items = managerObj.AddComponent<ItemManager>();
		BackgroundManager background = managerObj.AddComponent<BackgroundManager>();
		managerObj.AddComponent<ParamSettingManager>();
		ScoreManager score = managerObj.AddComponent<ScoreManager>();
		FeverManager fever = managerObj.AddComponent<FeverManager>();
		BattleGameCtrl gameCtrl = gameCtrlObj.AddComponent<BattleGameCtrl>();
		BattleUICtrl ui = gameCtrlObj.AddComponent<BattleUICtrl>();
		TeamGirlsCtrl girls = girlsObj.AddComponent<TeamGirlsCtrl>();
		MonsterManager monsters = monstersObj.AddComponent<MonsterManager>();

		background._backgroundGroup = bg;
		background._backgroundSpriteRenderers = bg.GetComponentsInChildren<SpriteRenderer>(true);
		Fill(background);

		gameCtrl._BattleCamera = Kit.Camera("BattleCamera", battle, true);
		gameCtrl._teamGirlsCtrl = girls;
		gameCtrl._battleGameManager = manager;
		gameCtrl._battleUICtrl = ui;
		Fill(gameCtrl);
		ui._pauseBg = Kit.Sprite("PauseBg", battle);
		ui._pauseBg.SetActive(false);
		ui._linesObj = new[] { Kit.Sprite("Line0", Child("Lines", battle).transform) };

		// HUD
		GameObject hud = Child("Hud", battle);
		GameObject boy = Kit.Sprite("Boy_pnl", hud.transform);
		boy.transform.position = new Vector3(-15, -7, 0);
		boy.AddComponent<BoxCollider>();	// the fever lesson's arrow makes it the button that starts the fever
		BoyExchange boyExchange = boy.AddComponent<BoyExchange>();
		boyExchange._boyAnimator = boy.AddComponent<Animator>();
		Camera uiCamera = cameraUi.GetComponent<Camera>();
		foreach (string name in new[] { "danger", "deadline_frame", "barrier", "SpeedLines" }) Kit.Sprite(name, hud.transform);
		GameObject deadLine = Kit.Sprite("deadLine", hud.transform);
		Kit.Sprite("RedBlinkSprite", hud.transform).AddComponent<BlinkAction>();
		GameObject slots = Child("BtnSlotGroup", hud.transform);
		var buttons = new[] { ("BtnRotateLeft", "Btn_Left", -4f), ("BtnRotateRight", "Btn_Right", -1f), ("BtnShot", "Btn_Shoot", 4f) };
		foreach (var (name, tag, x) in buttons) {
			GameObject b = Kit.Sprite(name, hud.transform);
			b.tag = tag;
			b.transform.position = new Vector3(x, -10, -12);
			b.AddComponent<BoxCollider>();
			TouchShotCtrl shot = b.AddComponent<TouchShotCtrl>();
			shot._RecvObject = gameCtrlObj;
			shot._RecvMethod = "BattleCommand";
			shot._ActionCamera = uiCamera;
			shot.BtnSprite = Sprites(name, 4);
		}

		LifeCtrl life = Child("LifeGroup", hud.transform).AddComponent<LifeCtrl>();
		life._LifeIcon = Kit.SpriteObjects("Life", 3, life.transform);
		life._LifeSprite = Sprites("Life", 2);

		fever.battleGameManager = manager;
		fever._GameCtrl = gameCtrlObj;
		fever._Descriptions = Child("Descriptions", hud.transform);
		fever._Descriptions.transform.position = new Vector3(6, 6, -12);
		fever._FeverTimeLabel = Kit.Prefab("FeverLabel", p => {
			p.AddComponent<SpriteRenderer>();
			p.AddComponent<BoxCollider>();
			p.AddComponent<TouchUpCtrl>()._RecvMethod = "StartFever";
		});
		fever._FeverTimeCirCle = Kit.Prefab("FeverCirCle", p => p.AddComponent<SpriteRenderer>());
		fever._BoyExchange = boyExchange;
		fever.FerverGaugeObj = Kit.SpriteObjects("Gauge", 5, hud.transform);
		fever.FerverGaugeSprite = Sprites("Gauge", 2);

		score._battleGameManager = manager;
		score._comboText = Kit.Sprite("Combo", hud.transform);
		score._comboNum = score._comboText.AddComponent<BmpFontNum>();
		score._comboSpriteObj = new[] { score._comboText };
		score._scoreText = Child("ScoreText", hud.transform).AddComponent<TextMesh>();
		score._scoreResultText = Child("ScoreResultText", hud.transform).AddComponent<TextMesh>();
		score._KillText = Kit.Prefab("KillText", p => {
			p.AddComponent<SpriteRenderer>();
			p.AddComponent<KillTextCtrl>()._KillSprites = Sprites("Kill", 3);
		});
		Fill(score);

		// cut-ins
		waveAnimaCtrl wave = Child("WaveCutIn", hud.transform).AddComponent<waveAnimaCtrl>();
		foreach (string name in new[] { "_CurrentWaveObj", "_MaxWaveObj", "_Girl", "_Word", "_WaveLabel" })
			typeof(waveAnimaCtrl).GetField(name).SetValue(wave, Kit.Sprite(name, wave.transform));
		wave._NumberSprite = Sprites("wave", 10);
		wave.gameObject.SetActive(false);
		BossAnimaCtrl boss = Child("BossBattleCutIn", hud.transform).AddComponent<BossAnimaCtrl>();
		boss._BossLabel = Kit.Sprite("BossLabel", boss.transform);
		boss.gameObject.SetActive(false);
		GameObject[] cutIns = Kit.SpriteObjects("CutIn", 8, hud.transform);
		FeverCutInCtrl feverCutIn = Child("FeverCutIn", hud.transform).AddComponent<FeverCutInCtrl>();
		feverCutIn._testGameManager = manager;
		feverCutIn._CutinObject = cutIns;
		feverCutIn._feverMode = new GameObject[7];
		for (int n = 2; n <= 8; n++) {
			FeverCutin mode = Child("FeverMode" + n, feverCutIn.transform).AddComponent<FeverCutin>();
			mode._cutInObj = Child("CutIn", mode.transform);
			mode._girlObj = Kit.SpriteObjects("Girl", n, mode._cutInObj.transform);
			mode._fever_bgObj = Kit.SpriteObjects("Bg", n, mode._cutInObj.transform);
			mode._whiteSprite = Kit.Sprite("White", mode.transform).GetComponent<SpriteRenderer>();
			mode._BtnSlotGroup = slots;
			mode.gameObject.SetActive(false);
			feverCutIn._feverMode[n - 2] = mode.gameObject;
		}
		feverCutIn._skillSound = Kit.SoundPrefab("FeverSound");
		Fill(feverCutIn);
		CutInCtrl cutIn = Child("SkillCutIn", hud.transform).AddComponent<CutInCtrl>();
		cutIn._testGameManager = manager;
		cutIn._cutInBg = Kit.Sprite("CutInBg", cutIn.transform);
		cutIn._filterBg = Kit.Sprite("FilterBg", cutIn.transform);
		cutIn.spritesObjects = cutIns;

		// the girls' ring
		girls._battleGameManager = manager;
		girls._teamGirlsCtrl = girls;
		girls._battleUICtrl = ui;
		girls._BattleCamera = gameCtrl._BattleCamera;
		girls._GirlsObject = GirlPrefab(gameCtrlObj);
		girls._GirlsIconParent = slots;
		girls.GirlsIconObject = new GameObject[8];
		for (int i = 0; i < 8; i++) {
			girls.GirlsIconObject[i] = Kit.Prefab("BtnSlot" + i, p => {
				p.tag = "Girl_Panel";
				p.AddComponent<SpriteRenderer>();
				p.AddComponent<BoxCollider>();
				TouchUpCtrl t = p.AddComponent<TouchUpCtrl>();
				t._RecvObject = gameCtrlObj;
				t._RecvMethod = "Skill";
				BtnSlotCtrl slot = p.AddComponent<BtnSlotCtrl>();
				slot._BtnCharacter = Kit.Sprite("Character", p.transform);
				slot._AttriMarkSpriteRenderer = Kit.Sprite("AttriMark", p.transform).GetComponent<SpriteRenderer>();
			});
		}
		girls.GirlsCutInObject = cutIns;
		girls.attriSprite = Sprites("attri", 5);
		girls.feverManager = fever;
		girls._boyPnl = boy;
		girls._boyExchange = boyExchange;
		girls._cutInCtrl = cutIn;
		girls._powerUpFx = Kit.Prefab("PowerUpFx", p => { p.AddComponent<SpriteRenderer>(); p.AddComponent<AutoDestroy>(); });

		// monsters
		GameObject container = Child("Monsters", battle);
		monsters._monstersContainer = container;
		monsters.mMonsterGroup = Kit.Prefab("MonsterGroup", p => p.AddComponent<BattleMonsterGroup>());
		monsters._MONSTER_TYPE = new GameObject[3];
		for (int i = 0; i < 3; i++) monsters._MONSTER_TYPE[i] = MonsterPrefab("Monster" + (i + 1));
		monsters._monsters = monsters._MONSTER_TYPE;
		monsters.alertSprites = Sprites("alert", 2);
		monsters.alertTextBlinkActionText = Child("AlertText", hud.transform).AddComponent<BlinkActionText>();
		monsters.alertDeadLine = deadLine;

		// items
		items._battleGameManager = manager;
		items.itemParent = Child("Items", battle);
		items.itemObj = Kit.Prefab("ItemObj", p => {
			GameObject item = Kit.Sprite("Item", p.transform);
			item.AddComponent<BoxCollider>().isTrigger = true;
			item.AddComponent<Rigidbody>().isKinematic = true;
			Child("Particle System", item.transform).AddComponent<ParticleSystem>();
			Item it = item.AddComponent<Item>();
			it._ItemSprite = Sprites("item", 4);
			it.sounds = Clips("ItemGet", 4);
			it._itemGetSound = Kit.SoundPrefab("ItemGetSound", true);
		});

		// the manager's own references
		manager._BackgroundManager = background;
		manager._BattleGameCtrl = gameCtrl;
		manager._teamGirlsCtrl = girls;
		manager._feverManager = fever;
		manager._monstersContainer = container;
		manager._lifeCtrl = life;
		manager._FeverCutInCtrl = feverCutIn;
		manager._ScoreManager = score;
		manager._itemParent = items.itemParent;
		manager._Camera_UI = cameraUi;
		manager._CoinObj = Kit.SpriteObjects("Coin", 5, hud.transform);
		manager._CoinNumberSprite = Sprites("coin", 10);
		manager._WhiteNumberSprite = Sprites("white", 10);
		manager._CurrentWaveObj = Kit.Sprite("CurrentWave", hud.transform);
		manager._MaxWaveObj = Kit.Sprite("MaxWave", hud.transform);
		manager._WaveCutIn = wave.gameObject;
		manager._BossBattleCutIn = boss.gameObject;
		manager._GameStartAnima = Kit.Prefab("GameStart", p => p.AddComponent<SpriteRenderer>());
		manager._GameOverCutin = Kit.Prefab("GameOver", p => p.AddComponent<SpriteRenderer>());
		manager._ResetTouchView = Kit.Sprite("ResetTouchView", battle);
		manager._ResetTouchView.transform.position = new Vector3(0, 0, -10);
		manager._ResetTouchView.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		TouchUpCtrl reset = manager._ResetTouchView.AddComponent<TouchUpCtrl>();
		reset._RecvObject = managerObj;
		reset._RecvMethod = "ResetTouchView";
		manager._ResetTouchView.SetActive(false);
		manager._MonsterManager = monstersObj;
		manager._BtnSlotGroup = slots;
		manager.bullets = girls._GirlsObject.GetComponent<BattleGirlCtrl>().bullets;
		manager._ShopBack = Kit.Sprite("ShopBack", battle);
		manager._ResultWindow = ResultWindowPrefab();
		manager._TeamSelectMenu = Kit.Prefab("TeamSelectMenu", TeamSelectMenu);
		// The home's shop, its stone list holding the panel (magickShop) that the battle moves into view.
		manager._ShopMenu = ShopMenu();
		GameObject list = manager._ShopMenu.GetComponent<ShopMenuCtrl>().ShopListButton;
		Child("magickShop", list.transform);
		Host.Prefab(list);
		Fill(manager);
	}

	// A girl of the ring (tagged Girls): her panel (tapped for her skill, picks up items), the SD placeholder, the
	// reload gauge and bullet counter, the aura, her six bullet prefabs (one a gun type) and her skill effects.
	static GameObject GirlPrefab(GameObject gameCtrlObj)
	{
		GameObject p = PrefabRoot("Girl");
		p.tag = "Girls";
		BattleGirlCtrl girl = p.AddComponent<BattleGirlCtrl>();
		SkillCtrl skill = p.AddComponent<SkillCtrl>();
		ShootingCtrl shooting = p.AddComponent<ShootingCtrl>();
		girl._girl = Kit.Sprite("GirlPanel", p.transform);
		girl._girl.tag = "Girl_Panel";
		girl._girl.AddComponent<BoxCollider>().isTrigger = true;
		TouchUpCtrl t = girl._girl.AddComponent<TouchUpCtrl>();
		t._RecvObject = gameCtrlObj;
		t._RecvMethod = "Skill";
		girl._SDCharactor = Kit.Sprite("SD", p.transform);
		girl._gaugeReload = Kit.Sprite("GaugeReload", Child("Gauge", p.transform).transform);
		girl.aseriAnimation = Kit.Sprite("Aseri", p.transform);
		girl._auraEffect = Kit.Sprite("Aura", p.transform);
		girl._auraEffect.AddComponent<Animator>();
		girl.AuraEffect = new RuntimeAnimatorController[5];
		for (int i = 0; i < 5; i++) girl.AuraEffect[i] = new RuntimeAnimatorController { name = "Aura" + i };
		girl.bulletNumberObj = Child("BulletNumber", p.transform);
		girl.slashObj = Kit.Sprite("Slash", girl.bulletNumberObj.transform);
		girl.numBulletBmp = Child("Now", girl.bulletNumberObj.transform).AddComponent<BmpFontNum>();
		girl.maxBulletBmp = Child("Max", girl.bulletNumberObj.transform).AddComponent<BmpFontNum>();
		girl.numberWhite = Sprites("white", 11);
		girl.numberRed = Sprites("red", 11);
		girl.numberGreen = Sprites("green", 11);
		girl.bullets = new GameObject[6];
		for (int i = 0; i < 6; i++) girl.bullets[i] = BulletPrefab((ConstTable.GunType)i);
		girl._ItemGetEffect = Kit.Prefab("ItemGetEffect", e => e.AddComponent<SpriteRenderer>());
		girl.sprite_Custom = new Material(Shader.Find("Sprites/Default"));
		Fill(girl);
		shooting.frame = Kit.Prefab("Frame", f => {
			Frame frame = f.AddComponent<Frame>();
			f.AddComponent<SpriteRenderer>();
			f.AddComponent<BoxCollider>().isTrigger = true;
			f.AddComponent<Rigidbody>().isKinematic = true;
			frame.frameSprites = Kit.Sprite("FrameSprites", f.transform);
			frame.frameSprites.AddComponent<Animator>();
			frame._frameSound = Kit.SoundPrefab("FrameSound", true);
			frame.sounds = Clips("Frame", 6);
			frame._hitFrameEffect = Kit.Prefab("HitFrame", e => e.AddComponent<SpriteRenderer>());
		});
		skill._battleGirlCtrl = girl;
		foreach (var f in typeof(SkillCtrl).GetFields()) {
			if (f.FieldType != typeof(GameObject)) continue;
			string name = f.Name;
			f.SetValue(skill, name == "_skillSound" ? Kit.SoundPrefab("SkillSound") : Kit.Prefab(name.TrimStart('_'), e => {
				e.AddComponent<SpriteRenderer>();
				e.AddComponent<Animator>();
			}));
		}
		Fill(skill);
		return Host.Prefab(p);
	}

	// A bullet of one gun type: a body flying by its rigidbody, a capsule trigger, its colour animator and sounds,
	// and the hit effects (the bazooka's is an explosion that hurts on its own).
	static GameObject BulletPrefab(ConstTable.GunType type)
	{
		return Kit.Prefab("Bullet" + (int)type, p => {
			p.AddComponent<SpriteRenderer>();
			p.AddComponent<Animator>();
			p.AddComponent<AudioSource>();
			p.AddComponent<Rigidbody>().useGravity = false;
			p.AddComponent<CapsuleCollider>().isTrigger = true;
			p.AddComponent<BulletColor>();
			BattleBullet b = p.AddComponent<BattleBullet>();
			b.thisBulletType = type;
			b._bulletSound = Kit.SoundPrefab("BulletSound", true);
			b.hitEffectObj = Kit.Prefab("HitEffect", e => e.AddComponent<SpriteRenderer>());
			b.hitEffectLessObj = Kit.Prefab("HitEffectLess", e => e.AddComponent<SpriteRenderer>());
			b._normal_hit = new GameObject[5];
			b._shotgun_hit = new GameObject[5];
			for (int i = 0; i < 5; i++) {
				b._normal_hit[i] = Kit.Prefab("NormalHit" + i, e => e.AddComponent<SpriteRenderer>());
				b._shotgun_hit[i] = Kit.Prefab("ShotgunHit" + i, e => e.AddComponent<SpriteRenderer>());
			}
			b.expPref = Kit.Prefab("Explosion", e => {
				e.AddComponent<SpriteRenderer>();
				e.AddComponent<BoxCollider>().isTrigger = true;
				e.AddComponent<ImpactExplosion>();
			});
			Fill(b);
		});
	}

	// A monster of one type (tagged Monsters): its panel holding the hit box (the body the bundle's clone joins),
	// the HP gauge, and its death and boss effects.
	static GameObject MonsterPrefab(string name)
	{
		return Kit.Prefab(name, p => {
			p.tag = "Monsters";
			BattleMonsterBase m = p.AddComponent<BattleMonsterBase>();
			m._monsterPnl = Kit.Sprite("MonsterPnl", p.transform);
			GameObject body = Child("Body", m._monsterPnl.transform);
			body.tag = "Monsters";
			body.AddComponent<BoxCollider>().isTrigger = true;
			body.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			m._gaugeHPBox = Kit.Sprite("GaugeHPBox", p.transform);
			m._gaugeHP = Kit.Sprite("_Gauge_HP", m._gaugeHPBox.transform);
			m._FireBomb = Kit.Prefab("FireBomb", e => e.AddComponent<SpriteRenderer>());
			m._deadSound = Kit.SoundPrefab("DeadSound", true);
			m._BossEffect = Kit.Prefab("BossEffect", e => e.AddComponent<SpriteRenderer>());
			m._BossLifeUp = Kit.Prefab("BossLifeUp", e => e.AddComponent<SpriteRenderer>());
			m.sprite_Custom = new Material(Shader.Find("Sprites/Default"));
			Fill(m);
		});
	}

	// The stage-clear result: the parameter page and the item page (StageResultWindow each) and the tap catcher.
	static GameObject ResultWindowPrefab()
	{
		GameObject p = PrefabRoot("ResultWindow");
		StageClearResult result = p.AddComponent<StageClearResult>();
		result._stageName = Child("StageName", p.transform).AddComponent<TextMesh>();
		result.ParamResultWindow = ResultPage("ParamResultWindow", p.transform);
		result.ItemResultWindow = ResultPage("ItemResultWindow", p.transform);
		result.TouchObj = Kit.Sprite("TouchObj", p.transform);
		result.TouchObj.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		TouchUpCtrl t = result.TouchObj.AddComponent<TouchUpCtrl>();
		t._RecvObject = p;
		t._RecvMethod = "NextBtn";
		return Host.Prefab(p);
	}

	static GameObject ResultPage(string name, Transform parent)
	{
		GameObject page = Child(name, parent);
		StageResultWindow w = page.AddComponent<StageResultWindow>();
		foreach (var f in typeof(StageResultWindow).GetFields()) {
			if (f.FieldType == typeof(BmpFontNum)) f.SetValue(w, Child(f.Name, page.transform).AddComponent<BmpFontNum>());
		}
		foreach (string f in new[] { "_MonsterPoint", "_ColorPoint", "_ComboPoint", "_NoDamagePoint" }) {
			GameObject text = Child(f, page.transform);
			text.AddComponent<TextMesh>();
			text.AddComponent<TextMeshControl>();
			typeof(StageResultWindow).GetField(f).SetValue(w, text);
		}
		w._RankMark = Kit.Sprite("RankMark", page.transform);
		w.RankMark = Sprites("rank", 4);
		w._RankUp = Kit.Sprite("RankUp", page.transform);
		w._RankUp.SetActive(false);
		w.CharacterIcon = Kit.Prefab("ResultIcon", e => {
			e.AddComponent<SpriteRenderer>();
			ResultIcon icon = e.AddComponent<ResultIcon>();
			foreach (string f in new[] { "_ExpLevel", "_LoveLevel" }) {
				GameObject text = Child(f, e.transform);
				text.AddComponent<TextMesh>();
				text.AddComponent<TextMeshControl>();
				typeof(ResultIcon).GetField(f).SetValue(icon, text);
			}
			icon._iconSprite = Sprites("icon", 5);
			icon._ColorMark = Kit.Sprite("ColorMark", e.transform);
			icon._ColorMarkSprite = Sprites("mark", 5);
			icon.ExpGauge = Kit.Sprite("ExpGauge", e.transform);
			icon.LoveExpGauge = Kit.Sprite("LoveExpGauge", e.transform);
			icon._Character = Kit.Sprite("Character", e.transform);
			Fill(icon);
		});
		w.ItemIcon = Kit.Prefab("ResultItemIcon", e => {
			ResuitItemIcon icon = e.AddComponent<ResuitItemIcon>();
			icon.Icon = Kit.Sprite("Icon", e.transform);
			icon.mItemSprite = icon.Icon.GetComponent<SpriteRenderer>();
			icon.ITEM_SPRITES = Sprites("item", 10);
			Fill(icon);
		});
		w.Item = Sprites("item", 10);
		w.ExpGauge = Kit.Sprite("ExpGauge", page.transform);
		Fill(w);
		return page;
	}

	// Small builders for the battle path's blank objects.
	static class Kit
	{
		public static GameObject Sprite(string name, Transform parent)
		{
			GameObject go = Child(name, parent);
			go.AddComponent<SpriteRenderer>();
			return go;
		}

		public static GameObject[] SpriteObjects(string name, int n, Transform parent) =>
			Array.ConvertAll(Many<SpriteRenderer>(name, n, parent), r => r.gameObject);

		public static GameObject Camera(string name, Transform parent, bool main)
		{
			GameObject go = Child(name, parent);
			go.transform.position = new Vector3(0, 0, -100);
			if (main) go.tag = "MainCamera";
			go.AddComponent<UnityEngine.Camera>().orthographic = true;
			return go;
		}

		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			GameObject p = PrefabRoot(name);
			build(p);
			return Done(p);
		}

		// A prefab ready: its digit counters (BmpFontNum) get their ten digit sprites.
		public static GameObject Done(GameObject root)
		{
			Digits(root.transform);
			return Host.Prefab(root);
		}

		public static void Digits(Transform t)
		{
			BmpFontNum n = t.GetComponent<BmpFontNum>();
			if (n != null && (n.numSprite == null || n.numSprite.Length < 10)) n.numSprite = Sprites("num", 10);
			for (int i = 0; i < t.childCount; i++) Digits(t.GetChild(i));
		}

		// A sound object: an AudioSource that plays a clip set on it, removed after its time when asked (SetTime).
		public static GameObject SoundPrefab(string name, bool timed = false) => Prefab(name, p => {
			p.AddComponent<AudioSource>();
			if (timed) p.AddComponent<AutoDestroy>().time = 1;
		});
	}
}
