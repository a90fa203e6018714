// Stand-in for Sc03Home's battle path: the mission map (MapScene with its WholeMap, mission/stage lists), the helper
// (+1) list and the team pick prefabs, blank.
using UnityEngine;

public static partial class Scenes
{
	static partial void HomeBattlePath(Sc03HomeViewCtrl home)
	{
		home._MapMenu = MapMenu();
	}

	// MapScene: the area map, the chapter's missions, a mission's stages, then helper and team (its trans* layers).
	static GameObject MapMenu()
	{
		GameObject root = PrefabRoot("MapScene");
		MapScene map = root.AddComponent<MapScene>();
		root.AddComponent<HelperManager>();
		Fill(root.AddComponent<MapBackGroundManager>());
		map._BtnBack = Button(Child("BtnBack", root.transform), root);
		map._BtnBack.transform.localPosition = new Vector3(-4, 6, -8);
		// The lock message's cover: hidden until a locked icon's tap shows it, a tap on it closes the message.
		map.LockBtn = Button(Child("LockBtn", root.transform), root, "TutorialTap");
		map.LockBtn.GetComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		map.LockBtn.transform.localPosition = new Vector3(0, 0, -9);
		map.LockBtn.SetActive(false);
		map.mTitle = Kit.Sprite("Title", root.transform).GetComponent<SpriteRenderer>();
		map.BLIND_VIEW_OBJ = Kit.Prefab("BlindView", p => Kit.Sprite("BackGround", p.transform));
		map.ONLY_BLIND = Kit.Prefab("Blind", p => p.AddComponent<SpriteRenderer>());
		map.AFTER_HELPER_BACKGROUNDS = Kit.Prefab("HelperBackground", p => p.AddComponent<SpriteRenderer>());
		map.MISSION_SELECTED = Kit.Prefab("MissionSelected", p => Child("Name", p.transform).AddComponent<TextMesh>());
		// The scrolling list holding the buttons: its collider lies behind them.
		map.LIST_BTN = Kit.Prefab("ListBtn", p => {
			BoxCollider c = p.AddComponent<BoxCollider>();
			c.center = new Vector3(0, 0, 1);
			c.size = new Vector3(6, 2, 1);
			p.AddComponent<BtnScrollCtrl>();
		});
		map.MISSION_BTN = Kit.Prefab("BtnMissions", p => {
			Button(p, null);
			MissionBtn m = p.AddComponent<MissionBtn>();
			m.mName = Child("Name", p.transform).AddComponent<TextMesh>();
			m.mNameBg = Kit.Sprite("NameBg", p.transform).GetComponent<SpriteRenderer>();
			m.mStateIcon = Kit.Sprite("State", p.transform).GetComponent<SpriteRenderer>();
			m.mProgressIcons = Kit.SpriteObjects("Progress", 3, p.transform);
			foreach (GameObject icon in m.mProgressIcons) Kit.Sprite("score", icon.transform);
			Fill(m);
		});
		map.STAGE_BTN = Kit.Prefab("BtnStages", p => {
			Button(p, null);
			StageBtn s = p.AddComponent<StageBtn>();
			foreach (string f in new[] { "mName", "mStageLevel", "mWaveNum", "mCostStamina" })
				typeof(StageBtn).GetField(f).SetValue(s, Child(f, p.transform).AddComponent<TextMesh>());
			s.mStateIcon = Kit.Sprite("State", p.transform).GetComponent<SpriteRenderer>();
			s.mScoreIcon = Kit.Sprite("Score", p.transform).GetComponent<SpriteRenderer>();
			foreach (string f in new[] { "NAME_BG_RED", "NAME_BG_BLUE", "NAME_BG_GREEN", "NAME_BG_YELLOW", "NAME_BG_PURPLE" })
				typeof(StageBtn).GetField(f).SetValue(s, Kit.Sprite(f, p.transform));
			Fill(s);
		});
		map.MAIN_CHARACTER = Kit.Prefab("MainCharacter", p => {
			MainCharacterSpriteCtrl c = p.AddComponent<MainCharacterSpriteCtrl>();
			p.AddComponent<SpriteRenderer>();
			c.face = Kit.Sprite("Face", p.transform).GetComponent<SpriteRenderer>();
			c.shadowSprites = Sprites("shadow", 6);
			Fill(c);
		});
		map.startPosition = new Vector3(-3, 3, 0);
		map._mapObj = WholeMap();
		map._PlusOnePlayer = PlusOnePlayer();
		map._TeamSelectMenu = Kit.Prefab("TeamSelectMenu", TeamSelectMenu);
		map.mapObjList = new System.Collections.Generic.List<GameObject>();
		Fill(map);
		return Host.Prefab(root);
	}

	// The area map: the icons of chapters 1 to 6 (in chapter order, as MapScene hands them their chapters; BtnMap#N is
	// chapter N) and the event icon, each a button to MapScene (actionBtnMap) with its point marker.
	static GameObject WholeMap()
	{
		GameObject root = PrefabRoot("WholeMap");
		MapMove move = root.AddComponent<MapMove>();
		move.mapIconList = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < 7; i++) {
			GameObject icon = Button(Child(i < 6 ? "BtnMap" : "BtnEventMap", root.transform), null, "BtnMap");
			icon.transform.localPosition = new Vector3(-2 + 2 * (i % 3), -1 + 2 * (i / 3), -0.2f);
			MapIconBtn btn = icon.AddComponent<MapIconBtn>();
			btn.isEvent = i == 6;
			MapIconPointCtrl point = Child("Point", icon.transform).AddComponent<MapIconPointCtrl>();
			point._PointArrow = Kit.Sprite("Arrow", point.transform);
			point._PointArrow.AddComponent<FloatingAnimation>();
			point._PointCircle = Child("Circle", point.transform);
			move.mapIconList.Add(icon);
		}
		return Host.Prefab(root);
	}

	// The helper list: a button per helper (tap to choose, long tap for the detail), paging arrows, the detail view.
	static GameObject PlusOnePlayer()
	{
		GameObject root = PrefabRoot("PlusOnePlayerMenu");
		PlusOnePlayerMenuCtrl menu = root.AddComponent<PlusOnePlayerMenuCtrl>();
		menu.PlusOneBtnList = Child("PlusOneBtnList", root.transform);
		menu._BtnPlusOne = Kit.Prefab("BtnPlusOne", p => {
			Button(p, null);
			p.AddComponent<LongTapCtrl>();
			FriendIcon icon = p.AddComponent<FriendIcon>();
			icon.mUserName = Child("UserName", p.transform).AddComponent<TextMesh>();
			icon.mUserRank = Child("UserRank", p.transform).AddComponent<TextMesh>();
			icon.mGirlIconSetting = GirlIcon("GirlIcon", p.transform);
			Fill(icon);
		});
		menu._BtnArrow = Kit.Prefab("BtnArrow", p => Button(p, null));
		menu.FRIEND_GUIDE = Kit.Prefab("FriendGuide", p => p.AddComponent<SpriteRenderer>());
		menu.ViewCharacterData = TeamParts.CharacterInfo("ViewCharacter");
		return Host.Prefab(root);
	}

	// A girl's icon: portrait from her costume bundle, colour background and mark, gun type, level.
	static GirlIconSetting GirlIcon(string name, Transform parent)
	{
		GirlIconSetting g = Child(name, parent).AddComponent<GirlIconSetting>();
		foreach (string f in new[] { "mCharacter", "mColorBg", "mColorIcon", "mGunTypeIcon" })
			typeof(GirlIconSetting).GetField(f).SetValue(g, Kit.Sprite(f, g.transform).GetComponent<SpriteRenderer>());
		g.mBmpFontNum = Child("Level", g.transform).AddComponent<BmpFontNum>();
		return Fill(g);
	}

	// The team pick (also opened in battle by the party-change skill): the ring of eight frames of the chosen team,
	// its leader and helper skills, the team arrows and dots, and start.
	static void TeamSelectMenu(GameObject p)
	{
		TeamSelectMenuCtrl t = p.AddComponent<TeamSelectMenuCtrl>();
		t.POSITION_LIST = Child("PositionList", p.transform);
		Kit.SpriteObjects("Position", 8, t.POSITION_LIST.transform);
		t._TeamObj = Child("TeamObject", p.transform);
		t._CharaFrame = Kit.Prefab("CharaFrame", f => {
			f.AddComponent<SpriteRenderer>();
			f.AddComponent<BoxCollider>();
			f.AddComponent<TouchDownCtrl>();
			CharacterFrameCtrl frame = f.AddComponent<CharacterFrameCtrl>();
			frame._LeaderIcon = Kit.Sprite("Leader", f.transform);
			frame._SupportIcon = Kit.Sprite("Support", f.transform);
		});
		t._LeaderSkill = Child("LeaderSkill", p.transform).AddComponent<TextMesh>();
		t._FriendSkill = Child("FriendSkill", p.transform).AddComponent<TextMesh>();
		Child("LblTeamName", p.transform).AddComponent<TextMesh>();
		t._MagicCircle = Kit.Sprite("MagicCircle", p.transform);
		t._TeamInfoParent = Child("TeamInfoParent", p.transform);
		t._teamInfo = Child("TeamInfo", t._TeamInfoParent.transform);
		for (int i = 0; i < 4; i++) GirlIcon("GirlIcon" + i, t._teamInfo.transform);
		t._start = Button(Child("start", p.transform), p);
		t._start.transform.localPosition = new Vector3(4, -4, -3);
		Button(Child("ArrowLeft", p.transform), p).transform.localPosition = new Vector3(-6, 0, -3);
		Button(Child("ArrowRight", p.transform), p).transform.localPosition = new Vector3(6, 0, -3);
		t._CostStamina = Child("CostStamina", p.transform).AddComponent<BmpFontNum>();
		t._StageLevel = Child("StageLevel", p.transform).AddComponent<BmpFontNum>();
		t._stageName = Child("StageName", p.transform).AddComponent<TextMesh>();
		t.mTeamDot = Many<SpriteRenderer>("Dot", 5, p.transform);
		Fill(t);
	}
}
