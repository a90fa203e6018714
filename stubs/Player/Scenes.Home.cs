// Stand-in for the Sc03Home scene's base: the Sc03Home root and its body area, the menu bar, header, menu button,
// home menu (banner, leader portrait, mission/present/news buttons) and news window prefabs; the menus come from
// the hooks, one file per group.
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] HomeMenuButtons = {
		"BtnMenuHome", "BtnMenuMission", "BtnMenuTeam", "BtnMenuComposition", "BtnMenuGacha", "BtnMenuShop", "BtnMenuFriends", "BtnMenuOthers" };

	static partial void Home()
	{
		GameObject root = Root("Sc03Home");
		Sc03HomeViewCtrl home = root.AddComponent<Sc03HomeViewCtrl>();
		home._BodyArea = Child("_BodyArea", root.transform);
		home._MenuArea = HomeMenuBar();
		home._HeaderArea = HomeHeader();
		home._BtnGetMenu = Host.Prefab(Button(PrefabRoot("BtnGetMenu"), null));
		home._BtnGetMenu.transform.position = new Vector3(6, -4.4f, -5);
		home._HomeMenu = HomeMenu();
		home.BackGroundSprite = new[] { new Sprite { name = "HomeBackground" }, new Sprite { name = "MenuBackground" },
			new Sprite { name = "Background2" }, new Sprite { name = "Background3" }, new Sprite { name = "FriendBackground" } };
		HomeBattlePath(home);
		HomeShop(home);
		HomeTeam(home);
		HomeFriends(home);
		HomeOthers(home);
	}

	// The menu bar: UntouchedCtrl (a tap outside hides it) and the BtnMenu* buttons; receivers are set by the home.
	static GameObject HomeMenuBar()
	{
		GameObject bar = PrefabRoot("MenuArea");
		bar.AddComponent<UntouchedCtrl>();
		bar.transform.position = new Vector3(0, -4.3f, -5);
		for (int i = 0; i < HomeMenuButtons.Length; i++)
			Button(Child(HomeMenuButtons[i], bar.transform), null).transform.localPosition = new Vector3(2 * i - 7, 0, 0);
		return Host.Prefab(bar);
	}

	// The header: name, coins, stones, stamina, exp, rank and the two bars, refreshed every frame by HeaderCtrl.
	static GameObject HomeHeader()
	{
		GameObject root = PrefabRoot("HeaderArea");
		HeaderCtrl h = root.AddComponent<HeaderCtrl>();
		h._IsUseUserName = h._IsUseNumCoins = h._IsUseNumStones = h._IsUseStamina = h._IsUseExp = h._IsUseRank = true;
		h._IsUseBarExp = h._IsUseBarStamina = true;
		h._TxtUserName = Child("TxtUserName", root.transform).AddComponent<TextMesh>();
		h._NumCoins = Child("NumCoins", root.transform);
		h._NumStone = Child("NumStone", root.transform);
		h._TxtOnlyStamina = Child("TxtStamina", root.transform);
		h._TxtOnlyExp = Child("TxtExp", root.transform);
		h._TxtRank = Child("TxtRank", root.transform);
		foreach (GameObject t in new[] { h._NumCoins, h._NumStone, h._TxtOnlyStamina, h._TxtOnlyExp, h._TxtRank }) t.AddComponent<TextMesh>();
		h._BarExp = Child("BarExp", root.transform);
		h._BarStamina = Child("BarStamina", root.transform);
		for (int i = 0; i < root.transform.childCount; i++)	// along the top (the home moves it up by 3, off the screen)
			root.transform.GetChild(i).localPosition = new Vector3(2 * i - 7, 4.3f, 0);
		return Host.Prefab(root);
	}

	// The home menu: banner (BtnNewsItem), leader portrait, mission, present box and news buttons, the news window.
	static GameObject HomeMenu()
	{
		GameObject root = PrefabRoot("HomeMenu");
		HomeMenuCtrl m = root.AddComponent<HomeMenuCtrl>();
		m.BtnBanner = NewsItem("BtnNewsItem", true);
		m._Girl = Child("Girl", root.transform);
		m._Girl.AddComponent<SpriteRenderer>();
		m._missionBtn = Button(Child("BtnMissions", root.transform), null, "BtnMenuMission");
		m._missionBtn.transform.localPosition = new Vector3(-5, 0, -3);
		m._presentBoxBtn = Button(Child("BtnPresentBox", root.transform), null);
		m._presentBoxBtn.transform.localPosition = new Vector3(5, -2, -3);
		m._newsBtn = Button(Child("BtnNews", root.transform), null);
		m._newsBtn.transform.localPosition = new Vector3(5, 0, -3);
		m._NewsWindow = NewsWindow();
		m._fadeInRight = m._fadeInLeft = m._fadeInBottom = new GameObject[0];
		return Host.Prefab(root);
	}

	// A news row or banner: BtnNewsItemCtrl with its texts or banner sprite, a button, a scroll for the list's rows.
	static GameObject NewsItem(string name, bool banner)
	{
		GameObject root = Button(PrefabRoot(name), null);
		BtnNewsItemCtrl item = root.AddComponent<BtnNewsItemCtrl>();
		if (banner) {
			item.BANNER_SPRITE = root.GetComponent<SpriteRenderer>();
		} else {
			item.LBL_DATE = Child("LBL_DATE", root.transform).AddComponent<TextMesh>();
			item.LBL_TITLE = Child("LBL_TITLE", root.transform).AddComponent<TextMesh>();
			root.AddComponent<BtnScrollCtrl>();
		}
		return Host.Prefab(root);
	}

	// The news window: the list (rows BtnNewsItem), the banner row (BannerItem) with its dots, arrows, close button.
	static GameObject NewsWindow()
	{
		GameObject root = PrefabRoot("NewsWindow");
		NewsWindowCtrl w = root.AddComponent<NewsWindowCtrl>();
		w.NEWS_ITEM_CAMERA = Child("NewsCamera", root.transform).AddComponent<Camera>();
		w.NEWS_ITEM_CAMERA.transform.localPosition = new Vector3(0, 0, -100);
		w.NEWS_ITEM_CAMERA.orthographic = true;
		w.NEWS_LIST = Child("NewsList", root.transform);
		w.NEWS_LIST.transform.localPosition = new Vector3(0, -1, 0);
		w.BANNER_LIST = Child("BannerList", root.transform);
		w.DOT_LIST = Child("DotList", root.transform);
		w.BTN_NEWS_ITEM = NewsItem("BtnNewsItem", false);
		w.BANNER_SPRITE = NewsItem("BtnNewsItem", true);
		GameObject dot = PrefabRoot("Dot");
		Fill(dot.AddComponent<SelectedCtrl>()).thisSprite = dot.AddComponent<SpriteRenderer>();
		w.DOT = Host.Prefab(dot);
		w.NEWS_WINDOW = PolicyWindow();
		Button(Child("BtnClose", root.transform), root).transform.localPosition = new Vector3(6, 5, -1);
		Button(Child("BtnArrowRight", root.transform), root).transform.localPosition = new Vector3(6, 2.5f, -1);
		Button(Child("BtnArrowLeft", root.transform), root).transform.localPosition = new Vector3(-6, 2.5f, -1);
		return Host.Prefab(root);
	}
}
