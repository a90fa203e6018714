// Stand-in for the Sc02Title scene: the title controller, its start and migration buttons, the update download
// view, the terms and data-migration window prefabs, and the SceneCtrl object.
using UnityEngine;

public static partial class Scenes
{
	static partial void Title()
	{
		Fill(Root("Sc02Title").AddComponent<Sc02TitleViewCtrl>());
		Root("SceneCtrl").AddComponent<SceneCtrl>();
		GameObject root = Root("TitleCtrl");
		TitleCtrl title = root.AddComponent<TitleCtrl>();
		title._TapToStart = Button(Child("BtnMoveHome", root.transform), null);
		title._TapToStart.AddComponent<BlinkAction>();
		title._TapToStart.transform.position = new Vector3(0, -3, 0);
		title._MigrationBtn = Button(Child("BtnDataMigration", root.transform), root);
		title._MigrationBtn.transform.position = new Vector3(3, -5, 0);
		title._Charactors = System.Array.ConvertAll(Many<SpriteRenderer>("Charactor", 6, root.transform), r => r.gameObject);
		DownloadView view = Child("DownloadView", root.transform).AddComponent<DownloadView>();
		view._CallBackObj = root;
		view._ProgressText = Child("Progress", view.transform).AddComponent<TextMesh>();
		view.gameObject.SetActive(false);
		title._DownloadView = view.gameObject;
		title.PolicyWindow = PolicyWindow();
		title._DataMigrationWindow = MigrationWindow();
		Fill(title);
	}

	// The terms window (menuWindowCtrl.Policy): the text and a close button (actionCloseWindow).
	static GameObject PolicyWindow()
	{
		GameObject root = PrefabRoot("PolicyWindow");
		menuWindowCtrl w = root.AddComponent<menuWindowCtrl>();
		w.MessageWindow = Child("MessageWindow", root.transform);
		w.MessageWindow.AddComponent<messageWindow>();
		GameObject scroll = Child("Scroll", root.transform);
		scroll.AddComponent<BoxCollider>();
		w.btnScrollCtrl = scroll.AddComponent<BtnScrollCtrl>();
		Button(Child("CloseWindow", root.transform), root).transform.localPosition = new Vector3(0, -4, -3);
		Fill(w);
		root.transform.position = new Vector3(0, 0, -8);	// in front of what opens it (the news list lies at z -7)
		return Host.Prefab(root);
	}

	// The data-migration window: password and code fields (actionInputText), send (actionSendCode), close.
	static GameObject MigrationWindow()
	{
		GameObject root = PrefabRoot("DataMigrationWindow");
		dataMigrationWindowCtrl w = root.AddComponent<dataMigrationWindowCtrl>();
		Button(Child("pwInputColider", root.transform), root, "InputText").transform.localPosition = new Vector3(0, 1, 0);
		Button(Child("codeInputColider", root.transform), root, "InputText").transform.localPosition = new Vector3(0, -1, 0);
		Button(Child("SendCode", root.transform), root).transform.localPosition = new Vector3(2, -3, 0);
		w.BtnObj = Button(Child("CloseWindow", root.transform), root);
		w.BtnObj.transform.localPosition = new Vector3(4, 4, 0);
		Fill(w);
		return Host.Prefab(root);
	}
}
