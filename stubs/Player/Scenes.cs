// Stand-in for the game's Unity scenes: only the root objects that the code finds by name or through inspector
// references, created blank (no layout, no art). Fields are wired before the roots are activated, so Awake sees
// them as after a scene load.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	public const string Boot = "Boot";

	public static void Build(string scene)
	{
		Console.WriteLine("player: scene " + scene);
		switch (scene) {
		case Boot:
			Root("ObbChecker").AddComponent<ObbChecker>();
			break;
		case "Sc01Splash":
			if (GameCtrl.GetInstance() == null) Controllers();
			Sc01SplashViewCtrl splash = Fill(Root("Sc01Splash").AddComponent<Sc01SplashViewCtrl>());
			splash.Window.SetActive(false);
			break;
		case "Sc02Title": Title(); break;
		case "Sc03Home": Home(); break;
		case "Sc03Demo": Demo(); break;
		case "Sc04Mission": Mission(); break;
		case "Sc05Battle": Battle(); break;
		case "Sc06Result": Result(); break;
		}
		foreach (GameObject go in roots) go.SetActive(true);
		roots.Clear();
	}

	// Each scene's objects, one file a scene (Scenes.<Scene>.cs).
	static partial void Title();
	static partial void Home();
	static partial void Demo();
	static partial void Mission();
	static partial void Battle();
	static partial void Result();

	// Sc03Home's menus, one file per group; Home() calls each once the Sc03Home root exists.
	static partial void HomeBattlePath(Sc03HomeViewCtrl home);	// map, helper, team pick (Scenes.HomeBattlePath.cs)
	static partial void HomeShop(Sc03HomeViewCtrl home);			// gacha, shop, present box (Scenes.HomeShop.cs)
	static partial void HomeTeam(Sc03HomeViewCtrl home);			// team edit, unions, lists, options (Scenes.HomeTeam.cs)
	static partial void HomeFriends(Sc03HomeViewCtrl home);		// friends, invitations (Scenes.HomeFriends.cs)
	static partial void HomeOthers(Sc03HomeViewCtrl home);		// others menu, story, memories, help (Scenes.HomeOthers.cs)

	// What the first scene holds for the persistent controllers: _GameControllers and its parts, the main camera,
	// the dialog, the text-input and the purchase controllers.
	static void Controllers()
	{
		GameObject gc = Root("_GameControllers");
		GameObject cam = Child("MainCamera", gc.transform);	// kept with _GameControllers across loads
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		cam.transform.position = new Vector3(0, 0, -100);	// behind the dialog's buttons (z -16)
		GameCtrl ctrl = gc.AddComponent<GameCtrl>();
		GameMgr mgr = gc.AddComponent<GameMgr>();
		mgr._TutorialManager = Fill(gc.AddComponent<TutorialManager>());
		Fill(gc.AddComponent<ResourcesManager>());
		gc.AddComponent<AssetBundleLoadCtrl>();
		ctrl._GameMgr = mgr;
		ctrl._MainCamera = cam;
		ctrl._EffectShower = new GameObject[0];
		AudioCtrl audio = Fill(Root("Audio").AddComponent<AudioCtrl>());
		audio._AudioSourceBGM = Child("BGM", audio.transform).AddComponent<AudioSource>();
		audio._AudioSourceSE = Many<AudioSource>("SE", 4, audio.transform);
		audio._SE = Clips("SE", 20);
		audio._SE_BATTLE = Clips("SE_BATTLE", 20);
		audio._BGM = Clips("BGM", 10);
		ctrl._Audio = audio.gameObject;
		ctrl.mIsDebugMode = false;	// the release build's setting (new users take the tutorial path)
		ctrl._isDemo = Environment.GetEnvironmentVariable("GAME_DEMO") == "1";	// the demo build (Sc03Demo for the home)
		ctrl.tutorialMission = 10;	// the tutorial's first battle: the first stage of its own mission (master data)
		Fill(ctrl);
		ctrl.CostumeGachaSprite = ctrl.NormalGunGachaSprite = ctrl.RareGunGachaSprite = null;	// the gacha banners: fetched by LoadGachaTexture
		ctrl._Background.AddComponent<SpriteRenderer>();
		Fill(ctrl._LoadingView);
		Fill(ctrl._smallLoadingCtrl).bg.AddComponent<SpriteRenderer>();
		AlertViewCtrl alert = Fill(Root("AlertView").AddComponent<AlertViewCtrl>());
		alert.Button = Many<GameObject>("Button", 3, alert.BackObj.transform);	// shown and hidden with the dialog
		alert.Button[0].name = "NoButton";
		alert.Button[1].name = "YesButton";
		alert.Button[2].name = "EtcButton";
		for (int i = 0; i < 3; i++) Button(alert.Button[i], alert.gameObject);
		alert.messageText = Many<TextMesh>("messageText", 3, alert.transform);
		alert.ButtonName = Many<TextMesh>("ButtonName", 3, alert.transform);
		alert.buttonSprite = new Sprite[] { new Sprite(), new Sprite(), new Sprite() };
		Fill(Root("InputTextDate").AddComponent<InputTextDate>());
		Root("purchaseCtrl").AddComponent<PurchasesCtr>();	// kept by its own Start; the shop looks for it by this name
		BackDownload back = gc.AddComponent<BackDownload>();
		back.DownloadViewObj = PrefabRoot("DownloadView");
		back.DownloadViewObj.AddComponent<DownloadView>()._ProgressText = Child("_ProgressText", back.DownloadViewObj.transform).AddComponent<TextMesh>();
		Host.Prefab(back.DownloadViewObj);
	}

	// A button: sprite, collider and TouchUpCtrl sending "action" + (method or its name) to recv.
	public static GameObject Button(GameObject go, GameObject recv, string method = "")
	{
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider>();
		TouchUpCtrl t = go.AddComponent<TouchUpCtrl>();
		t._RecvObject = recv;
		t._RecvMethod = method;
		return go;
	}

	static readonly List<GameObject> roots = new List<GameObject>();

	// A prefab: built inactive, wired, then handed to Host.Prefab so that only its copies live in the scene.
	public static GameObject PrefabRoot(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	// A scene root, kept inactive until the scene is wired.
	public static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	public static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	public static T[] Many<T>(string name, int n, Transform parent) where T : class
	{
		var items = new T[n];
		for (int i = 0; i < n; i++) {
			GameObject go = Child(name + i, parent);
			items[i] = typeof(T) == typeof(GameObject) ? go as T : go.AddComponent(typeof(T)) as T;
		}
		return items;
	}

	// n blank sprites (name0, name1, ...) for an inspector's sprite array.
	public static Sprite[] Sprites(string name, int n)
	{
		var sprites = new Sprite[n];
		for (int i = 0; i < n; i++) sprites[i] = new Sprite { name = name + i };
		return sprites;
	}

	public static AudioClip[] Clips(string name, int n)
	{
		var clips = new AudioClip[n];
		for (int i = 0; i < n; i++) clips[i] = Resources.Load<AudioClip>(name + i);
		return clips;
	}

	// Gives every unset inspector field of an engine type a blank object, as a scene would have it; strings and
	// lists get Unity's empty defaults. Fields of the game's own types are wired by hand.
	public static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			Type t = f.FieldType;
			object v = f.GetValue(c);
			if (v is UnityEngine.Object o ? o != null : v != null) continue;
			if (t == typeof(string)) f.SetValue(c, "");
			else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			else if (t == typeof(GameObject)) f.SetValue(c, Child(f.Name, c.transform));
			else if (t == typeof(Transform)) f.SetValue(c, Child(f.Name, c.transform).transform);
			else if (t == typeof(Collider)) f.SetValue(c, Child(f.Name, c.transform).AddComponent<BoxCollider>());
			else if (t == typeof(Renderer)) f.SetValue(c, Child(f.Name, c.transform).AddComponent<SpriteRenderer>());
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Namespace == "UnityEngine")
				f.SetValue(c, Child(f.Name, c.transform).AddComponent(t));
			else if (blanks.Contains(t)) {
				GameObject widget = Child(f.Name, c.transform);
				widget.AddComponent<SpriteRenderer>();
				Component w = widget.AddComponent(t);
				if (w is BmpFontNum num) num.numSprite = new Sprite[10];	// its digits 0-9
				f.SetValue(c, w);
			}
			else if (t == typeof(Sprite)) f.SetValue(c, new Sprite { name = f.Name });
			else if (t == typeof(Material)) f.SetValue(c, new Material(Shader.Find("Sprites/Default")) { name = f.Name });
			else if (t == typeof(AudioClip)) f.SetValue(c, Resources.Load<AudioClip>(f.Name));
		}
		return c;
	}

	// The game's own components that are plain widgets drawn with a sprite, created blank wherever a field asks for one.
	static readonly HashSet<Type> blanks = new HashSet<Type> {
		typeof(LoadingViewCtrl), typeof(SmallLoadingCtrl), typeof(BlinkAction), typeof(BmpFontNum),
	};
}
