// Stand-in for Sc03Home's Others menu prefab (OtherMenuCtrl: memories, help, terms, support, news, credits and the
// windows other menus give it) and the story prefab (StoryCtrl): blank objects, wired as the code asks, buttons apart.
using UnityEngine;

public static partial class Scenes
{
	static partial void HomeOthers(Sc03HomeViewCtrl home)
	{
		home._Story = StoryPrefab();
		home._OtherMenu = OtherMenu(home);
		// _GameControllers' tutorial window prefab, first shown on this scene (a fresh player's prologue).
		TutorialManager tutorial = GameCtrl.GetInstance()._GameMgr._TutorialManager;
		if (tutorial._TutorialPref.GetComponent<TutorialWindowCtrl>() == null) tutorial._TutorialPref = TutorialWindow();
	}

	// The tutorial's bubble (TutorialWindowCtrl) in front of the menus (z -16.25): its Block covers the screen, so
	// only targets pulled to z -16.5 and its own tap button take taps; the Barrier covers all but those for its first
	// 0.4 s (a target tapped as the next bubble opens still closes the last one).
	static GameObject TutorialWindow()
	{
		GameObject root = PrefabRoot("TutorialWindow");
		TutorialWindowCtrl w = root.AddComponent<TutorialWindowCtrl>();
		w._Block = Cover(Child("Block", root.transform), 0);
		w._Barrier = Cover(Child("Barrier", root.transform), -0.1f);
		w._Content = Child("Content", root.transform);
		w._BtnTap = Button(Child("BtnTap", w._Content.transform), root);
		w._BtnTap.transform.localPosition = new Vector3(3, -1, -1);
		w._Text = Child("Text", w._Content.transform).AddComponent<TextMesh>();
		w._Face = Child("Face", w._Content.transform).AddComponent<SpriteRenderer>();
		GameObject arrow = PrefabRoot("Arrow");
		arrow.AddComponent<SpriteRenderer>();
		arrow.AddComponent<FloatingAnimation>();
		w._Arrow = Host.Prefab(arrow);
		GameObject dragArrow = PrefabRoot("ArrowAnimated");
		dragArrow.AddComponent<SpriteRenderer>();
		dragArrow.AddComponent<DragDropAnimation>();
		w._ArrowAnimated = Host.Prefab(dragArrow);
		Fill(w);
		root.transform.position = new Vector3(0, 0, -16.25f);
		return Host.Prefab(root);
	}

	static GameObject Cover(GameObject go, float z)
	{
		go.AddComponent<BoxCollider>().size = new Vector3(100, 100, 0.01f);
		go.transform.localPosition = new Vector3(0, 0, z);
		return go;
	}

	static GameObject OtherMenu(Sc03HomeViewCtrl home)
	{
		GameObject root = PrefabRoot("OtherMenu");
		OtherMenuCtrl other = root.AddComponent<OtherMenuCtrl>();
		string[] buttons = { "BtnMemoryList", "BtnUser", "BtnCharacterList", "BtnCosList", "BtnGunList", "BtnHelp",
			"BtnSerial", "BtnDevice", "BtnSupport", "BtnPolicy", "BtnNews", "BtnCredit" };
		for (int i = 0; i < buttons.Length; i++) At(Button(Child(buttons[i], root.transform), root), 2 * (i % 3) - 2, 3 - 1.5f * (i / 3));
		other._SubViewBox = Child("SubViewBox", root.transform);
		other._HeaderObj = Header(PrefabRoot("Header"), false);
		other.menuLogoSprite = Sprites("menuLogo", 8);
		other._MemoryList = Memories(home._Story);
		other._HelpMenu = HelpMenu();
		other._SuportObj = MenuWindow("SupportWindow", "BtnMail");
		other._PolicyWindow = Policy();
		other._Credit = Credit();
		other._News = home._HomeMenu.GetComponent<HomeMenuCtrl>()._NewsWindow;
		OtherWindows(other);
		OtherLists(other);
		other._fadeInRight = other._fadeInLeft = new GameObject[0];
		return Host.Prefab(root);
	}

	// The story: screen tap (next line), skip, branch buttons laid out by BRGrid, text, name, background.
	static GameObject StoryPrefab()
	{
		GameObject root = PrefabRoot("Story");
		root.AddComponent<StoryPositionScaleManager>();
		StoryCtrl story = root.AddComponent<StoryCtrl>();
		story._BtnScreen = Button(Child("BtnScreen", root.transform), root);
		At(Button(Child("BtnSkip", root.transform), root), 2, 4);
		story._BtnBranchGroup = At(Child("BtnBranchGroup", root.transform), -1, -2);
		story._BtnBranchGroup.AddComponent<BRGrid>();
		GameObject branch = PrefabRoot("BtnBranch");
		Child("Label", branch.transform).AddComponent<TextMesh>();
		story._BtnBranch = Host.Prefab(branch);
		Fill(story);
		return Host.Prefab(root);
	}

	// Memories: a button a chapter (ChapterButtonCtrl), page arrows, and the chapter's window of stories.
	static GameObject Memories(GameObject story)
	{
		GameObject root = PrefabRoot("MemoryList");
		MemoriesMenuCtrl memories = root.AddComponent<MemoriesMenuCtrl>();
		memories._MissionListBox = Child("MittionListBox", root.transform);
		memories.ArrowRight = At(Button(Child("BtnRight", root.transform), root), 5, -4);
		memories.ArrowLeft = At(Button(Child("BtnLeft", root.transform), root), -5, -4);
		memories._MissionButton = TextButton(PrefabRoot("BtnChapter"), 1).AddComponent<ChapterButtonCtrl>().gameObject;
		GameObject window = PrefabRoot("MemoryWindow");
		MemoryWindowCtrl w = window.AddComponent<MemoryWindowCtrl>();
		w.memoryButton = TextButton(PrefabRoot("BtnScenario"), 2).AddComponent<scenarioButtonCtrl>().gameObject;
		w._Story = story;
		w.ArrowRight = At(Button(Child("ArrowRight", window.transform), window), 5, -4.5f);
		w.ArrowLeft = At(Button(Child("ArrowLeft", window.transform), window), -5, -4.5f);
		At(Button(Child("CloseWindow", window.transform), window), 5, 4);
		memories.MissionWindow = Host.Prefab(window);
		Host.Prefab(memories._MissionButton);
		Host.Prefab(w.memoryButton);
		return Host.Prefab(root);
	}

	// A button tapping itself (action<its name>) with n labels (setBtnText).
	static GameObject TextButton(GameObject root, int n)
	{
		Button(root, null);
		root.AddComponent<setBtnText>().textBtn = Many<TextMesh>("Text", n, root.transform);
		return root;
	}

	// Help: a button a topic (HelpMenuCtrl, action ViewHelp), page arrows, and the topic's window.
	static GameObject HelpMenu()
	{
		GameObject root = PrefabRoot("HelpMenu");
		HelpCtrl help = root.AddComponent<HelpCtrl>();
		help.rightArrow = At(Button(Child("RightArrow", root.transform), root), 5, -4.5f);
		help.leftArrow = At(Button(Child("LeftArrow", root.transform), root), -5, -4.5f);
		GameObject icon = Button(PrefabRoot("ViewHelp"), null, "ViewHelp");
		HelpMenuCtrl topic = icon.AddComponent<HelpMenuCtrl>();
		topic.BtnMessage = Child("BtnMessage", icon.transform).AddComponent<TextMesh>();
		topic.btnSprite = Sprites("help", 12);
		help.menuIcon = Host.Prefab(icon);
		help.HelpWindw = MenuWindow("HelpWindow", "BtnObj");
		return Host.Prefab(root);
	}

	// Terms, caching, privacy and copyright pages (PolyceCtrl), one tab each.
	static GameObject Policy()
	{
		GameObject root = PrefabRoot("PolicyWindow");
		PolyceCtrl policy = root.AddComponent<PolyceCtrl>();
		policy.policyBtn = Tab("PolicyBtn", -3, root);
		policy.cachingBtn = Tab("CachingBtn", -1, root);
		policy.privacyBtn = Tab("PrivacyBtn", 1, root);
		policy.copyRight = Tab("CopyRightBtn", 3, root);
		policy.policySprite = Sprites("policy", 2);
		policy.cachingSprite = Sprites("caching", 2);
		policy.PrivacySprite = Sprites("privacy", 2);
		policy.CopyRightSprite = Sprites("copyRight", 2);
		policy.mScroll = Child("Scroll", root.transform).AddComponent<ScrollObjCtrl>();
		Fill(policy);
		return Host.Prefab(root);
	}

	// Credits: one picture that closes on a tap once its collider is on.
	static GameObject Credit()
	{
		GameObject root = Button(PrefabRoot("Credit"), null);
		root.GetComponent<Collider>().enabled = false;
		root.AddComponent<CreditCtrl>();
		return Host.Prefab(root);
	}
}
