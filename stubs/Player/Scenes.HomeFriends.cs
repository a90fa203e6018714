// Stand-in for Sc03Home's friend menu prefabs (list, approval and invite tabs, helper detail) and the Others menu's
// serial-code and device-change windows: blank objects, wired as the code asks, buttons apart so taps hit them.
using UnityEngine;

public static partial class Scenes
{
	static partial void HomeFriends(Sc03HomeViewCtrl home)
	{
		home._FriendMenu = FriendList();
	}

	// The Others menu's code-entry windows (the Others menu's builder calls this).
	public static void OtherWindows(OtherMenuCtrl other)
	{
		other._SerialCode = MenuWindow("windowSerialCode", "SendCode");
		other._DeviceCode = MenuWindow("windowDeviceChange", "SendCode");
	}

	// A menuWindowCtrl prefab; its BtnObj button calls action<btnAction>, InputFiled opens the keyboard (both hidden
	// until a set* message shows them).
	public static GameObject MenuWindow(string name, string btnAction)
	{
		GameObject root = PrefabRoot(name);
		menuWindowCtrl w = root.AddComponent<menuWindowCtrl>();
		w.MessageWindow = Child("MessageWindow", root.transform);
		w.MessageWindow.AddComponent<messageWindow>();
		w.BtnObj = Button(Child(btnAction, root.transform), root);
		w.InputFiled = Button(Child("InputFiled", root.transform), root, "InputText");
		w.InputFiled.transform.localPosition = new Vector3(0, 0.6f, -3);
		w.BtnObj.SetActive(false);
		w.InputFiled.SetActive(false);
		Button(Child("CloseWindow", root.transform), root).transform.localPosition = new Vector3(4, 3, -3);
		BarWindowCtr bar = Child("Bar", root.transform).AddComponent<BarWindowCtr>();
		bar.barSprite = Sprites("bar", 3);
		w.Bar = bar.gameObject;
		Fill(w);
		return Host.Prefab(root);
	}

	static GameObject FriendList()
	{
		GameObject root = PrefabRoot("FriendList");
		FriendListMenuCtrl list = root.AddComponent<FriendListMenuCtrl>();
		FriendMenuTabCtrl tabs = Child("Tabs", root.transform).AddComponent<FriendMenuTabCtrl>();
		tabs._friendListMenuCtrl = list;
		tabs.mFriendList = Tab("BtnTabList", -2.5f, root);
		tabs.mFriendInvite = Tab("BtnTabInvite", 0, root);
		tabs.mFriendApproval = Tab("BtnTabApproval", 2.5f, root);
		tabs.FRIEND_LIST = Sprites("list", 2);
		tabs.FRIEND_INVITE = Sprites("invite", 2);
		tabs.FRIEND_APPROVAL = Sprites("approval", 2);
		list._friendMenuTabCtrl = tabs;
		Button(Child("BtnBack", root.transform), root).transform.localPosition = new Vector3(-2.5f, 5.5f, -1);
		list.FRIEND_LIST_BOX = Child("FRIEND_LIST_BOX", root.transform);
		list.FRIEND_LIST_BOX.AddComponent<BoxCollider>();
		list.FRIEND_LIST_BOX.AddComponent<BtnScrollCtrl>();
		list.mFriendListCount = Child("mFriendListCount", root.transform);
		list.mFriendListCount.AddComponent<TextMesh>();
		list._BtnFriend = FriendButton();
		list._FriendInvite = FriendInvite();
		list.ViewCharacter = TeamParts.CharacterInfo("ViewCharacter");
		list.FriendViewObj = Child("FriendViewObj", root.transform);
		list._fadeInRight = list._fadeInLeft = new GameObject[0];
		return Host.Prefab(root);
	}

	// A tab button at (x, 4) whose sprite shows whether it is the chosen one.
	static SpriteRenderer Tab(string name, float x, GameObject recv)
	{
		GameObject tab = Button(Child(name, recv.transform), recv);
		tab.transform.localPosition = new Vector3(x, 4, -1);
		return tab.GetComponent<SpriteRenderer>();
	}

	// One friend or request: tap, long tap (helper detail) and its remove / refuse / approve buttons.
	static GameObject FriendButton()
	{
		GameObject root = PrefabRoot("BtnFriend");
		root.AddComponent<SpriteRenderer>();
		root.AddComponent<BoxCollider>();
		root.AddComponent<TouchUpCtrl>();
		root.AddComponent<LongTapCtrl>();
		BtnFriendManagement buttons = root.AddComponent<BtnFriendManagement>();
		buttons._BtnApproveFriend = Button(Child("BtnApproveFriend", root.transform), null);
		buttons._BtnRefuseFriend = Button(Child("BtnRefuseFriend", root.transform), null);
		buttons._BtnRemoveFriend = Button(Child("BtnRemoveFriend", root.transform), null);
		buttons._BtnApproveFriend.transform.localPosition = new Vector3(1.5f, 0, -1);
		buttons._BtnRefuseFriend.transform.localPosition = new Vector3(3, 0, -1);
		buttons._BtnRemoveFriend.transform.localPosition = new Vector3(4.5f, 0, -1);
		FriendIcon icon = root.AddComponent<FriendIcon>();
		icon.mGirlIconSetting = GirlIcon("GirlIcon", root.transform);
		Fill(icon);
		return Kit.Done(root);
	}

	static GameObject FriendInvite()
	{
		GameObject root = PrefabRoot("FriendInvite");
		string[] buttons = { "BtnMail", "BtnLine", "BtnTwitter", "BtnFacebook" };
		for (int i = 0; i < buttons.Length; i++)
			Button(Child(buttons[i], root.transform), root).transform.localPosition = new Vector3(2 * i - 3, -3, -1);
		Fill(root.AddComponent<FriendInviteCtrl>());
		return Host.Prefab(root);
	}
}
