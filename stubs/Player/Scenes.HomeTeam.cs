// Stand-in for Sc03Home's team edit, composition (girls and guns union) prefabs and the Others menu's character,
// costume, gun list and user option prefabs: blank objects wired as the code asks, buttons apart so taps hit them.
using UnityEngine;

public static partial class Scenes
{
	static partial void HomeTeam(Sc03HomeViewCtrl home)
	{
		home._TeamMenuArea = TeamParts.TeamEdit();
		home._EvoluctionMenu = TeamParts.Composition();
	}

	// The Others menu's list and option prefabs.
	public static void OtherLists(OtherMenuCtrl other)
	{
		other._characterList = TeamParts.CharacterList();
		other._CosList = TeamParts.CosList();
		other._GunList = TeamParts.GunList();
		other._UserOption = TeamParts.UserOption();
	}

	static class TeamParts
	{
		// Team edit (TeamEditCtrl): the board of eight slots, the owned girls' list below it, the flick area above,
		// leader/remove buttons, the header, and the girl's detail view with its gun and costume lists.
		public static GameObject TeamEdit()
		{
			GameObject root = PrefabRoot("TeamEditTop");
			TeamEditCtrl t = root.AddComponent<TeamEditCtrl>();
			t.haveMember = Child("haveMember", root.transform);
			t.haveMember.transform.localPosition = new Vector3(0, -2.5f, 0);
			t.haveMember.AddComponent<ScrollObjCtrl>().distance = 2.75f;
			t.TeamPositionCtrl = TeamPosition();
			t.CharacterFrame = MemberFrame();
			t.HeaderObj = Header(PrefabRoot("Header"), false);
			t.FlickCtrl = At(Child("FlickCtrl", root.transform), 0, 4);
			t.FlickCtrl.AddComponent<BoxCollider>().size = new Vector3(6, 1.5f, 1);
			t.FlickCtrl.AddComponent<FlickCtrl>()._RecvObject = root;
			t.sceneName = Sprites("scene", 4);
			t.ViewCharacterData = CharacterInfo("CharacterInfo");
			t.ScnarioRoom = Host.Prefab(PrefabRoot("ScenarioRoom"));
			t.WeaponGunList = GunWeaponList();
			t.WeaponCosList = CosWeaponList();
			t.RemoveBtn = Button(Child("RemoveBtn", root.transform), root, "BtnRemove");
			t.LeaderBtn = Button(Child("LeaderBtn", root.transform), root);
			t.DragCtrl = Child("DragCtrl", root.transform);
			return Host.Prefab(root);
		}

		// The board: eight slots in a row (left of x = -3, clear of the dialog's buttons) on the plane where the
		// dragged girl moves (19 in front of the camera), the team number and one dot per team.
		static GameObject TeamPosition()
		{
			GameObject root = PrefabRoot("TeamPosition");
			TeamPositionCtrl p = root.AddComponent<TeamPositionCtrl>();
			p.POSITION_LIST = Child("PositionList", root.transform);
			float z = GameCtrl.GetInstance()._MainCamera.transform.position.z + 19;
			for (int i = 0; i < 8; i++) {
				GameObject slot = Child("hexagon" + i, p.POSITION_LIST.transform);	// the tutorial finds them by these names
				slot.AddComponent<SpriteRenderer>();
				slot.transform.localPosition = new Vector3(-4 - 1.5f * i, 0, z);
			}
			p._TeamObj = Child("TeamObject", root.transform);
			p._CharaFrame = SlotFrame();
			p.mTeamDot = Many<SpriteRenderer>("Dot", 5, root.transform);
			FillBut(p, "LeaderObj");
			return Host.Prefab(root);
		}

		// A slot (CharacterFrameCtrl): press (TapCharacter, a long press starts the drag) and release (TouchUp, shows
		// leader/remove). Its box is tall: a dragged girl floats 2 above the finger, and a finger on the box's
		// centre puts her still inside it.
		static GameObject SlotFrame()
		{
			GameObject root = PrefabRoot("CharaFrame");
			root.AddComponent<SpriteRenderer>();
			BoxCollider box = root.AddComponent<BoxCollider>();
			box.center = new Vector3(0, -0.8f, 0);
			box.size = new Vector3(1.2f, 4, 1);
			root.AddComponent<TouchDownCtrl>()._RecvMethod = "TapCharacter";
			root.AddComponent<TouchUpCtrl>()._RecvMethod = "TouchUp";
			CharacterFrameCtrl f = root.AddComponent<CharacterFrameCtrl>();
			f._LeaderIcon = Child("leader", root.transform);	// the tutorial reads these marks by name
			f._SupportIcon = Child("supporter", root.transform);
			return Host.Prefab(root);
		}

		// An owned girl in the list (TeamEditCharaFrameCtrl): press starts the list drag (a long press lifts her out),
		// "info" opens her detail, the member mark's collider takes her out of the team.
		static GameObject MemberFrame()
		{
			GameObject root = PrefabRoot("CharacterFrame");
			root.AddComponent<SpriteRenderer>();
			root.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
			root.AddComponent<TouchDownCtrl>()._RecvMethod = "TouchDown";
			TeamEditCharaFrameCtrl f = root.AddComponent<TeamEditCharaFrameCtrl>();
			f.selectColider = At(Button(Child("RemoveMemberObj", root.transform), root), 0, 0.6f, -1);
			f.selectColider.GetComponent<BoxCollider>().size = new Vector3(2, 0.8f, 1);
			At(Button(Child("info", root.transform), root, "BtnInfo"), 0, 1.5f);
			f.TYPE_SPRITE = Sprites("type", 5);
			f.TYPE_FRAME = Sprites("typeFrame", 5);
			f.NAME_SPRITE = Sprites("name", 6);
			f.ChacaSpriteCut = new[] { new Material(Shader.Find("Sprites/Default")) };
			Fill(f);
			return Host.Prefab(root);
		}

		// A girl's detail (TeamCharacterView): stats, gun and costume panels, and the buttons that open the gun list
		// (BtnGun), the costume list (BtnCos), her scenario room and her union; the friend and helper views remove
		// the buttons they do not use.
		public static GameObject CharacterInfo(string name)
		{
			GameObject root = PrefabRoot(name);
			TeamCharacterView v = root.AddComponent<TeamCharacterView>();
			v.setGun = GunPanel(root.transform);
			v.setCos = CosPanel(root.transform);
			v.setCharacter = Child("CharacterData", root.transform).AddComponent<SetCharacterData>();
			v.setCharacter.NAME_SPRITE = Sprites("name", 6);
			v.setCharacter.LOVE_SPRITE = Sprites("love", 3);
			v.setCharacter.gunData = v.setGun;
			v.setCharacter.cosData = v.setCos;
			Fill(v.setCharacter);
			v.gunBtn = At(Button(Child("BtnGun", root.transform), root, "BtnGunWeapon"), -2, -3);
			v.cosBtn = At(Button(Child("BtnCos", root.transform), root, "BtnCosWeapon"), 0, -3);
			At(Button(Child("BtnScenario", root.transform), root), 2, -3);
			At(Button(Child("BtnComposition", root.transform), root), 2, -1.5f);
			v._scrool = Child("Scroll", root.transform).AddComponent<ScrollObjCtrl>();
			return Host.Prefab(root);
		}

		static SetGunData GunPanel(Transform parent)
		{
			SetGunData g = Child("GunData", parent).AddComponent<SetGunData>();
			g.LIMIT_SPRITE = Sprites("limit", 2);
			return Fill(g);
		}

		static SetCostumeData CosPanel(Transform parent)
		{
			SetCostumeData c = Child("CostumeData", parent).AddComponent<SetCostumeData>();
			c.TYPE_SPRITE = Sprites("type", 5);
			c.RARITY_SPRITE = Sprites("rarity", 3);
			return Fill(c);
		}

		// The girl's usable guns (WeaponGunList), nine a page; a tap on one equips it, back saves.
		static GameObject GunWeaponList()
		{
			GameObject root = PrefabRoot("GunWeaponList");
			WeaponGunList w = root.AddComponent<WeaponGunList>();
			w.gunIconObj = GunIcon();
			w.gunGroup = Child("gunGroup", root.transform);
			w.btnTop = At(Button(Child("BtnTop", root.transform), root), 2, 2);
			w.btnBottom = At(Button(Child("BtnBottom", root.transform), root), 2, -2);
			w._gunData = GunPanel(root.transform);
			Fill(w);
			return Host.Prefab(root);
		}

		// A gun icon (GunIconView); its tap (BtnSelect) goes to the list two levels up.
		static GameObject GunIcon()
		{
			GameObject root = PrefabRoot("GunIcon");
			root.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
			root.AddComponent<TouchUpCtrl>()._RecvMethod = "BtnSelect";
			GunIconView g = root.AddComponent<GunIconView>();
			g.backSprite = Sprites("back", 3);
			g.gunType = Sprites("gunType", 6);
			g.gunRarity = Sprites("rarity", 3);
			g.SelectGun = Child("weaponIcon", root.transform);	// the equipped mark, found by this name
			Fill(g);
			return Host.Prefab(root);
		}

		// The girl's costumes on a ring (WeaponCosList): a flick on the ring (Rotate) turns the next one into the
		// target in front, whose trigger picks it; back saves.
		static GameObject CosWeaponList()
		{
			GameObject root = PrefabRoot("CosWeaponList");
			WeaponCosList w = root.AddComponent<WeaponCosList>();
			w.icon = CosIcon("CosIcon", false);
			GameObject ring = Child("Rotate", root.transform);
			ring.AddComponent<BoxCollider>().size = new Vector3(8, 4, 1);
			ring.AddComponent<TouchDownCtrl>()._RecvMethod = "TouchDown";
			w.mRotate = ring.AddComponent<RotateCtrl>();
			w.mRotate.radius = 3;
			w.mRotate.Height = 3;
			w.mRotate.speed = 30;
			w.mRotate.autoFlg = false;
			w.target = At(Child("Target", root.transform), 0, -1, -3).AddComponent<TargetCostumeData>();
			w.target.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			w.target.setCos = CosPanel(w.target.transform);
			w.CosList = Child("CosList", root.transform);
			return Host.Prefab(root);
		}

		// A costume icon (CosIconView); in the costume list a tap shows it (CosView).
		static GameObject CosIcon(string name, bool view)
		{
			GameObject root = PrefabRoot(name);
			root.AddComponent<BoxCollider>();
			if (view) root.AddComponent<TouchUpCtrl>()._RecvMethod = "CosView";
			CosIconView c = root.AddComponent<CosIconView>();
			c.cosColor = Sprites("color", 5);
			c.raritySprite = Sprites("rarity", 3);
			c.backSprite = Sprites("back", 5);
			FillBut(c, "CallObj");
			return Host.Prefab(root);
		}

		// Composition (CompositionMenuCtrl, found by name as compositionMenu): the top buttons, back, titles, and
		// the girls union and guns union menus.
		public static GameObject Composition()
		{
			GameObject root = PrefabRoot("compositionMenu");
			CompositionMenuCtrl c = root.AddComponent<CompositionMenuCtrl>();
			c.mTopButtons = Child("TopButtons", root.transform);
			At(Button(Child("BtnGirlsPowerUp", c.mTopButtons.transform), root), -2, 1);
			At(Button(Child("BtnGunsUnion", c.mTopButtons.transform), root), 0, 1);
			At(Button(Child("BtnEvolution", c.mTopButtons.transform), root), 2, 1);
			At(Button(Child("BtnBack", root.transform), root), 4.5f, 4.5f, -2);
			c.GIRLS_UNION_MENU = GirlsUnion();
			c.GUNS_UNION_MENU = GunsUnion(false);
			FillBut(c, "mGirlsUnionMenu", "mGirlsItemSelectionMenu", "mGirlsMaterialSelectionMenu", "mGunsUnionMenu",
				"mGunsItemSelectionMenu", "mGunsMaterialSelectionMenu");
			return Host.Prefab(root);
		}

		// Girls union top (GirlUnionTopCtrl): the girls' list whose buttons (named by character id) pick the girl.
		static GameObject GirlsUnion()
		{
			GameObject root = PrefabRoot("GirlsUnionMenu");
			GirlUnionTopCtrl g = root.AddComponent<GirlUnionTopCtrl>();
			g._CharacterList = GirlsList();
			g._UnionItemSelectionMenu = GirlsItemSelection();
			g._UnionAnimeObj = Host.Prefab(PrefabRoot("UnionAnime"));
			return Host.Prefab(root);
		}

		// The girls' buttons (CharacterListManager), six slots, locked girls untouchable.
		static GameObject GirlsList()
		{
			GameObject root = PrefabRoot("CharacterList");
			CharacterListManager m = root.AddComponent<CharacterListManager>();
			m.character = GirlButton();
			m.CharacterBox = At(Child("CharacterBox", root.transform), 0, -2);
			m.lockCharaSprite = Sprites("lock", 6);
			m.unLockCharaSprite = Sprites("unlock", 6);
			FillBut(m, "_ReceiveObject");
			return Host.Prefab(root);
		}

		static GameObject GirlButton()
		{
			GameObject root = PrefabRoot("Character");
			Button(root, null, "BtnCharacter");
			root.GetComponent<BoxCollider>().size = new Vector3(2, 2, 1);
			return Host.Prefab(root);
		}

		// The girl's power up (GirlsUnionItemSelectionCtrl): eight hexagon slots (BtnHexagon picks the items),
		// BtnPowerUp, BtnChangeGirl, the gauges and the result.
		static GameObject GirlsItemSelection()
		{
			GameObject root = PrefabRoot("GirlsUnionItemSelection");
			GirlsUnionItemSelectionCtrl s = root.AddComponent<GirlsUnionItemSelectionCtrl>();
			s.POSITION_LIST = Hexagons(root.transform);
			s.BTN_GIRL_CHANGE = At(Button(Child("BtnChangeGirl", root.transform), root), -2, -4);
			s.BTN_POWER_UP = At(Button(Child("BtnPowerUp", root.transform), root), 2, -4);
			At(Button(Child("BtnHexagon", root.transform), root), 0, 0);
			s._ItemSprite = Kit.Prefab("ItemSprite", p => p.AddComponent<SpriteRenderer>());
			s.POWER_UP_ITEM_SPRITES = Sprites("item", 9);
			s.GIRLS_UNION_RESULT = GirlsResult();
			s._MaterialSelectionMenu = GirlsMaterialSelection();
			s._UnionAnimeObj = Host.Prefab(PrefabRoot("UnionAnime"));
			FillBut(s, "mGirlsUnionResult", "mUnionAnimeObj");
			return Host.Prefab(root);
		}

		static GameObject Hexagons(Transform parent)
		{
			GameObject list = Child("PositionList", parent);
			for (int i = 0; i < 8; i++) At(Child("hexagon" + i, list.transform), -3 + (i % 4) * 2, 2 - (i / 4) * 2);
			return list;
		}

		// The union result (GirlUnionResultCtrl): a tap on it (BackFromResult) closes it; in front of the menus.
		static GameObject GirlsResult()
		{
			GameObject root = PrefabRoot("GirlsUnionResult");
			root.transform.position = new Vector3(0, 0, -5);
			Button(root, null).GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
			GirlUnionResultCtrl r = root.AddComponent<GirlUnionResultCtrl>();
			r._baseCharacter = Kit.Sprite("baseCharacter", root.transform);
			Fill(r);
			return Host.Prefab(root);
		}

		// Item picking (GirlsUnionMaterialSelectionCtrl): one BtnItemIcon per item unit, BtnOK, paging arrows.
		static GameObject GirlsMaterialSelection()
		{
			GameObject root = PrefabRoot("GirlsUnionMaterialSelection");
			GirlsUnionMaterialSelectionCtrl m = root.AddComponent<GirlsUnionMaterialSelectionCtrl>();
			m._BtnItemIcon = ItemIcon();
			m.BtnArrowRight = At(Button(Child("BtnArrowRight", root.transform), root), 7, -4);
			m.BtnArrowLeft = At(Button(Child("BtnArrowLeft", root.transform), root), -7, -4);
			At(Button(Child("BtnOK", root.transform), root), 0, -4.5f);
			m.BtnItemIconsContainer = Child("BtnItemIcons", root.transform);
			m._ItemDetail = ItemDetail();
			FillBut(m, "mItemDetail");
			return Host.Prefab(root);
		}

		static GameObject ItemIcon()
		{
			GameObject root = PrefabRoot("BtnItemIcon");
			root.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
			root.AddComponent<TouchUpCtrl>();
			root.AddComponent<LongTapCtrl>();
			BtnItemIconCtrl i = root.AddComponent<BtnItemIconCtrl>();
			i.ITEM_SPRITES = Sprites("item", 9);
			Fill(i);
			return Host.Prefab(root);
		}

		static GameObject ItemDetail()
		{
			GameObject root = PrefabRoot("ItemDetail");
			root.transform.position = new Vector3(0, 0, -5);
			Button(root, null).GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
			Fill(root.AddComponent<ItemDetailCtrl>());
			return Host.Prefab(root);
		}

		// Guns union base pick (GunsUnionBaseSelectionMenuCtrl over a GunListBase of BtnGunIcon buttons); the same
		// menu opens from the evolution button.
		static GameObject GunsUnion(bool material)
		{
			GameObject root = PrefabRoot(material ? "GunsUnionMaterialSelectionMenu" : "GunsUnionMenu");
			GunListBase list = Child("GunList", root.transform).AddComponent<GunListBase>();
			list.BTN_GUN_ICON = BtnGunIcon();
			list.BtnArrowRight = At(Button(Child("BtnArrowRight", list.transform), list.gameObject), 7, -4);
			list.BtnArrowLeft = At(Button(Child("BtnArrowLeft", list.transform), list.gameObject), -7, -4);
			list.GUN_DETAIL = GunView("GunDetail");
			list.BtnGunIconListContainer = Child("BtnGunIcons", list.transform);
			list._RecvObject = root;
			FillBut(list, "mGunDetail");
			if (material) {
				GunsUnionMaterialSelectionMenuCtrl m = root.AddComponent<GunsUnionMaterialSelectionMenuCtrl>();
				m.mGunListBase = list;
				At(Button(Child("BtnOK", root.transform), root), 0, -4.5f);
				Fill(m);
			} else {
				GunsUnionBaseSelectionMenuCtrl b = root.AddComponent<GunsUnionBaseSelectionMenuCtrl>();
				b.mGunsListBaseSelection = list;
				list.mGunsUnionBaseSelectionMenuCtrl = b;
				b._UnionItemSelectionMenu = GunsItemSelection();
			}
			return Host.Prefab(root);
		}

		static GameObject BtnGunIcon()
		{
			GameObject root = PrefabRoot("BtnGunIcon");
			root.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
			root.AddComponent<TouchUpCtrl>();
			root.AddComponent<LongTapCtrl>();
			BtnGunIcon b = root.AddComponent<BtnGunIcon>();
			b.GUN_TYPE_SPRITES = Sprites("gunType", 6);
			b.GUN_RARITY_SPRITES = Sprites("rarity", 3);
			Fill(b);
			return Host.Prefab(root);
		}

		// A gun's detail window (GachaResult with the gun panel and BtnClose).
		static GameObject GunView(string name)
		{
			GameObject root = PrefabRoot(name);
			root.AddComponent<GachaResult>();
			At(Button(Child("BtnClose", root.transform), root), 5, 5, -2);
			GunPanel(root.transform);
			return Host.Prefab(root);
		}

		// The base gun's union (GunsUnionItemSelectionMenuCtrl): hexagons (BtnHexagon picks the materials), BtnUnion,
		// BtnChangeGun, the base gun's panel, the result.
		static GameObject GunsItemSelection()
		{
			GameObject root = PrefabRoot("GunsUnionItemSelection");
			GunsUnionItemSelectionMenuCtrl s = root.AddComponent<GunsUnionItemSelectionMenuCtrl>();
			s.POSITION_LIST = Hexagons(root.transform);
			s.BTN_GUNS_CHANGE = At(Button(Child("BtnChangeGun", root.transform), root), -2, -4);
			s.BTN_UNION = At(Button(Child("BtnUnion", root.transform), root), 2, -4);
			s.BTN_EVOLVING_UNION = At(Button(Child("BtnEvolvingUnion", root.transform), root), 4, -4);
			At(Button(Child("BtnHexagon", root.transform), root), 0, 0);
			s.mBaseGunSprite = GunSprite(Child("BaseGun", root.transform)).GetComponent<SpriteRenderer>();
			s.SELECTED_GUN_OBJECT = Host.Prefab(GunSprite(PrefabRoot("SelectedGun")));
			s.UNION_RESULT = GunsResult();
			s._MaterialSelectionMenu = GunsUnion(true);
			s._UnionAnimeObj = Host.Prefab(PrefabRoot("UnionAnime"));
			FillBut(s, "mUnionAnimeObj", "mUnionResult");
			return Host.Prefab(root);
		}

		// A gun's picture with its level (ItemLevel) and type (ItemGunType), as the union menu finds them.
		static GameObject GunSprite(GameObject go)
		{
			go.AddComponent<SpriteRenderer>();
			Child("ItemLevel", go.transform).AddComponent<BmpFontNum>().numSprite = new Sprite[10];
			Kit.Sprite("ItemGunType", go.transform);
			return go;
		}

		static GameObject GunsResult()
		{
			GameObject root = PrefabRoot("GunsUnionResult");
			root.transform.position = new Vector3(0, 0, -5);
			Button(root, null).GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
			GunUnionResultCtrl r = root.AddComponent<GunUnionResultCtrl>();
			r.mTarget = Kit.Sprite("Target", root.transform);
			Fill(r);
			return Host.Prefab(root);
		}

		// Others: the girls' list (CharacterListCtrl) and a girl's detail (ViewCharacter) with its arrows.
		public static GameObject CharacterList()
		{
			GameObject root = PrefabRoot("CharacterList");
			CharacterListCtrl c = root.AddComponent<CharacterListCtrl>();
			c.character = GirlButton();
			c.CharacterBox = At(Child("CharacterBox", root.transform), 0, -2);
			c.CharacterView = CharacterDetail();
			c.lockCharaSprite = Sprites("lock", 6);
			c.unLockCharaSprite = Sprites("unlock", 6);
			Fill(c);
			return Host.Prefab(root);
		}

		static GameObject CharacterDetail()
		{
			GameObject root = PrefabRoot("ViewCharacter");
			ViewCharacter v = root.AddComponent<ViewCharacter>();
			v.loveSprite = Sprites("love", 3);
			v.charaName = Sprites("name", 6);
			v.ViewWindow = Many<GameObject>("ViewWindow", 2, root.transform);
			v.Character = Kit.Sprite("Character", root.transform).AddComponent<MainCharacterSpriteCtrl>();
			v.Character.shadowSprites = Sprites("shadow", 6);
			Fill(v.Character);
			At(Button(Child("BtnLeft", root.transform), root), -2, -4);
			At(Button(Child("BtnRight", root.transform), root), 2, -4);
			At(Button(Child("ViewChange", root.transform), root), 0, -4);
			At(Button(Child("ViewScenario", root.transform), root), 0, -2.5f);
			At(Button(Child("Back", root.transform), root), -4, 4.5f);
			FillBut(v, "ListObj", "mHeader");
			return Host.Prefab(root);
		}

		// Others: the costumes, three girls a page (CosListCtrl), each girl's row draggable, a tap shows one.
		public static GameObject CosList()
		{
			GameObject root = PrefabRoot("CosList");
			CosListCtrl c = root.AddComponent<CosListCtrl>();
			c.cosIconObj = CosIcon("CosIcon", true);
			c.cosGroup = Child("cosGroup", root.transform);
			c.cosView = CosView();
			GameObject chara = PrefabRoot("CharaIcon");
			Fill(chara.AddComponent<setCharacterIcon>());
			c.charaObj = Host.Prefab(chara);
			c.upArrow = At(Button(Child("BtnTop", root.transform), root), 5, 3);
			c.downArrow = At(Button(Child("BtnBottom", root.transform), root), 5, -3);
			FillBut(c, "Group");
			return Host.Prefab(root);
		}

		static GameObject CosView()
		{
			GameObject root = PrefabRoot("CosView");
			root.AddComponent<GachaResult>();
			At(Button(Child("BtnClose", root.transform), root), 5, 5, -2);
			CosPanel(root.transform);
			return Host.Prefab(root);
		}

		// Others: the gun box (GunListCtrl): BtnBuy (sell mode, then sell), BtnView (by rarity), pages, icons.
		public static GameObject GunList()
		{
			GameObject root = PrefabRoot("GunList");
			GunListCtrl g = root.AddComponent<GunListCtrl>();
			g.gunIconObj = GunIcon();
			g.gunGroup = Child("gunGroup", root.transform);
			g.btnTop = At(Button(Child("BtnTop", root.transform), root), 7, 2);
			g.btnBottom = At(Button(Child("BtnBottom", root.transform), root), 7, -2);
			At(Button(Child("BtnBuy", root.transform), root), 4, -5);
			At(Button(Child("BtnView", root.transform), root), 1, -5);
			g.ModeMessageSprite = Sprites("mode", 2);
			g.viewGun = GunView("GunView");
			Fill(g);
			return Host.Prefab(root);
		}

		// Others: the player's profile (UserOptionCtrl): name and comment changes through the keyboard.
		public static GameObject UserOption()
		{
			GameObject root = PrefabRoot("UserOption");
			UserOptionCtrl u = root.AddComponent<UserOptionCtrl>();
			At(Button(Child("BtnNameChange", root.transform), root), 2, 2);
			At(Button(Child("BtnCommentChange", root.transform), root), 2, 0);
			Fill(u);
			return Host.Prefab(root);
		}

		// Fill, leaving empty the named object fields that the code sets at run time.
		static T FillBut<T>(T c, params string[] runtime) where T : Component
		{
			System.Reflection.FieldInfo[] fields = System.Array.ConvertAll(runtime, n => c.GetType().GetField(n));
			foreach (var f in fields) f.SetValue(c, c.gameObject);
			Fill(c);
			foreach (var f in fields) f.SetValue(c, null);
			return c;
		}
	}
}
