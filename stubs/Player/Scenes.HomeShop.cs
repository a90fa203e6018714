// Stand-in for Sc03Home's gacha, shop and present box prefabs: the menus the home's code instantiates, blank,
// with the controllers and buttons the code finds through inspector references.
using UnityEngine;

public static partial class Scenes
{
	static partial void HomeShop(Sc03HomeViewCtrl home)
	{
		home._GachaMenuArea = GachaMenu();
		home._ShopMenuArea = ShopMenu();
		HomeMenuCtrl menu = home._HomeMenu.GetComponent<HomeMenuCtrl>();
		menu._PresentBoxMenu = PresentBoxMenu();
	}

	// The gacha menu: point, gun, costume and event gachas, the description, the header; its banners are the buttons.
	static GameObject GachaMenu()
	{
		GameObject root = PrefabRoot("GachaMenuArea");
		GachaMenuCtrl g = root.AddComponent<GachaMenuCtrl>();
		g.Normal = At(Button(Child("BtnNormal", root.transform), root), -3, 2);
		g.RareGunGachaSprite = At(Button(Child("BtnRare", root.transform), root), 3, 2).GetComponent<SpriteRenderer>();
		g.CostumeGachaSprite = At(Button(Child("BtnRareCos", root.transform), root), -3, -1).GetComponent<SpriteRenderer>();
		At(Button(Child("BtnEvent", root.transform), root), 3, -1);
		At(Button(Child("BtnGachaDescription", root.transform), root), 0, -3);
		g.NormalGunGachaSprite = g.Normal.GetComponent<SpriteRenderer>();
		g._Header = Header(PrefabRoot("Header"), false);
		g._GachaDescription = PolicyWindow();
		g._Single = GachaSingle();
		Fill(g);
		return Host.Prefab(root);
	}

	// One draw: the capsule animation (GachaActionCtrl, off until the result is saved) with the background that takes
	// the skip taps, the OK button (BtnMenuTouch) and the result views.
	static GameObject GachaSingle()
	{
		GameObject root = PrefabRoot("GachaSingle");
		GachaSingleCtrl s = root.AddComponent<GachaSingleCtrl>();
		s.BtnOK = At(Button(Child("BtnMenuTouch", root.transform), root), 6, -4);
		s.BtnOK.GetComponent<BoxCollider>().center = new Vector3(0, 0, -10);	// over the home's get-menu button there
		s.go = Child("go", root.transform);
		s.go.AddComponent<SpriteRenderer>();
		s.resultBackGun = Child("resultBackGun", root.transform);
		s.resultBackGun.AddComponent<SpriteRenderer>();
		s.exproSprite = Child("exproSprite", root.transform);
		s.exproSprite.AddComponent<Animator>();
		s.GachaRareText = Many<GameObject>("GachaRareText", 3, root.transform);
		s.getRarity = Sprites("getRarity", 3);
		s.stoneBroken = Sprites("stoneBroken", 9);
		s.BeamSprite = Child("BeamSprite", root.transform).AddComponent<SpriteAnimation>();
		s.ExploadSprite = Child("ExploadSprite", root.transform).AddComponent<SpriteAnimation>();
		s.ExploadSpriteLeft = Child("ExploadSpriteLeft", root.transform).AddComponent<SpriteAnimation>();
		s._gachaAction = GachaAction(root, s);
		SetGunData gun = ResultView("GunView", "GunData").AddComponent<SetGunData>();
		gun.LIMIT_SPRITE = Sprites("LIMIT_SPRITE", 2);
		s.viewGun = Host.Prefab(Fill(gun).transform.parent.gameObject);
		SetCostumeData cos = ResultView("CosView", "CosData").AddComponent<SetCostumeData>();
		cos.TYPE_SPRITE = Sprites("TYPE_SPRITE", 5);
		cos.RARITY_SPRITE = Sprites("RARITY_SPRITE", 3);
		s.cosView = Host.Prefab(Fill(cos).transform.parent.gameObject);
		Fill(s);
		return Host.Prefab(root);
	}

	static GachaActionCtrl GachaAction(GameObject single, GachaSingleCtrl s)
	{
		GameObject go = Child("GachaAction", single.transform);
		GachaActionCtrl a = go.AddComponent<GachaActionCtrl>();
		a.mGachaCtrl = s;
		s.mBackgroundImage = Button(Child("BackgroundImage", go.transform), single, "BtnMenuTouch");
		s.mBackgroundImage.transform.localPosition = new Vector3(0, 0, 1);
		s.mBackgroundImage.GetComponent<BoxCollider>().size = new Vector3(20, 20, 1);
		a._CircleRight = Child("_CircleRight", go.transform);
		a._CircleLeft = Child("_CircleLeft", go.transform);
		a._InLine = Child("_InLine", go.transform);
		foreach (GameObject o in new[] { a._CircleRight, a._CircleLeft, a._InLine }) o.AddComponent<UnityEngine.Animation>();
		a.ExploadRight = Child("ExploadRight", go.transform).AddComponent<SpriteAnimation>();
		a.ExploadLeft = Child("ExploadLeft", go.transform).AddComponent<SpriteAnimation>();
		a.mFlash = Child("mFlash", go.transform).AddComponent<SpriteAnimation>();
		a.Beam = Child("Beam", go.transform);
		a.Beam.AddComponent<SpriteAnimation>();
		Fill(a);
		go.SetActive(false);
		return a;
	}

	// A gacha result window (GachaResult) with its data part and close button (BackBtn, which the tutorial points at);
	// returns the data part's object.
	static GameObject ResultView(string name, string data)
	{
		GameObject root = PrefabRoot(name);
		root.AddComponent<GachaResult>();
		Button(Child("BackBtn", root.transform), root, "BtnClose").transform.localPosition = new Vector3(5, 5, -2);
		return Child(data, root.transform);
	}

	// A menu header (MenuHeaderScript) with its back button; as a prefab or as a part of a menu.
	static GameObject Header(GameObject root, bool part)
	{
		root.AddComponent<MenuHeaderScript>();
		At(Button(Child("BackBtn", root.transform), root), -5, 5, -2);
		Fill(root.GetComponent<MenuHeaderScript>());
		return part ? root : Host.Prefab(root);
	}

	// The shop: buy stones (the list), expand the gun box or friend box, recover stamina; the purchase controller prefab.
	static GameObject ShopMenu()
	{
		GameObject root = PrefabRoot("ShopMenu");
		ShopMenuCtrl shop = root.AddComponent<ShopMenuCtrl>();
		shop.ShopMainButton = Child("ShopMainButton", root.transform);
		string[] buttons = { "BtnPurchase", "BtnExpand", "BtnFriendExpand", "BtnRecover" };
		for (int i = 0; i < buttons.Length; i++) At(Button(Child(buttons[i], shop.ShopMainButton.transform), root), 0, 3 - 2 * i);
		shop.Header = Header(Child("Header", root.transform), true).GetComponent<MenuHeaderScript>();
		GameObject purchase = PrefabRoot("purchaseCtrl");
		purchase.AddComponent<PurchasesCtr>();
		shop.purchaseCtrl = Host.Prefab(purchase);
		shop.ShopListButton = ShopList(shop.purchaseCtrl);
		Fill(shop);
		return Host.Prefab(root);
	}

	// The stone list (ShopItemList): one row (setShopDate) a pack, each with its BuyStone button; the list's own
	// purchase steps (ShopPurchasesCtrl) take the taps.
	static GameObject ShopList(GameObject purchaseCtrl)
	{
		GameObject root = PrefabRoot("ShopListButton");
		ShopItemList list = root.AddComponent<ShopItemList>();
		ShopPurchasesCtrl steps = root.AddComponent<ShopPurchasesCtrl>();
		steps.purchaseCtr = purchaseCtrl;
		list.shopCtrl = root;
		list.ItemList = Child("ItemList", root.transform);
		list.Item = Child("Item", list.ItemList.transform);
		setShopDate row = list.Item.AddComponent<setShopDate>();
		row.BtnColider = Button(Child("BuyStone", list.Item.transform), root).GetComponent<Collider>();
		Fill(row);
		list._scroll = list.ItemList.AddComponent<ScrollObjCtrl>();
		Fill(steps);
		Fill(list);
		return Host.Prefab(root);
	}

	// The present box: the rows (BtnPresent) in a scrolled container, select all, clear, receive, back.
	static GameObject PresentBoxMenu()
	{
		GameObject root = PrefabRoot("PresentBoxMenu");
		PresentMenuCtrl p = root.AddComponent<PresentMenuCtrl>();
		p.presentContainer = Child("presentContainer", root.transform);
		p.presentContainer.transform.localPosition = new Vector3(0, 3, 0);
		p.presentContainer.AddComponent<BoxCollider>().center = new Vector3(0, 0, 1);
		p.presentContainer.AddComponent<BtnScrollCtrl>();
		string[] buttons = { "BtnCheckAll", "BtnRemoveCheck", "BtnReceive", "BtnBack" };
		for (int i = 0; i < buttons.Length; i++) At(Button(Child(buttons[i], root.transform), root), 5, 3 - 2 * i);
		GameObject row = PrefabRoot("BtnPresent");
		Button(row, null);
		BtnPresentCtrl b = row.AddComponent<BtnPresentCtrl>();
		b.ITEM_SPRITES = Sprites("ITEM_SPRITES", 9);
		Fill(b);
		p._BtnPresentBox = Host.Prefab(row);
		Fill(p);
		return Host.Prefab(root);
	}

	static GameObject At(GameObject go, float x, float y, float z = 0)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
}
