using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Stories, memories, the Others menu with the costume list, help, legal texts, support and credits, push notices,
// error popups and the demo mode, on the Player's scenes and taps.
public class OthersTests
{
	static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	internal static StoryCtrl Story() => Find<StoryCtrl>();

	// A first start up to Sc03Home (settings: the inspector's, set before the title): terms closed and agreed; a new
	// player's tutorial starts there with the prologue.
	internal static string NewPlayerAtHome(Action settings = null)
	{
		Game.StartToSplash();
		settings?.Invoke();
		string dir = Application.persistentDataPath;
		Flow.Until(() => Application.loadedLevelName == "Sc02Title", "title");
		Host.Run(1);
		Flow.Tap("BtnMoveHome");
		Flow.Tap("CloseWindow");
		Flow.Tap("YesButton");
		Flow.Until(() => Story() != null, "the prologue");
		return dir;
	}

	// The next start of the game on the same data, up to the title.
	internal static void Restart(string dir)
	{
		Host.Reset();
		Player.Start(dir);
		Flow.Until(() => Application.loadedLevelName == "Sc02Title", "title");
		Host.Run(1);
	}

	// Resident player 1 moved in, at home, the news and login bonus closed, the Others menu open.
	static void OthersMenu(Server server)
	{
		Flow.ToHome(server);
		Flow.Tap("NewsWindow(Clone)/BtnClose");
		Flow.Tap("NoButton");
		Flow.Tap("BtnMenuOthers");
	}

	// Taps the story's screen until done.
	internal static void Read(Func<bool> done)
	{
		for (int i = 0; i < 40 && !done(); i++) Flow.Tap("BtnScreen");
	}

	[Fact]
	public void TheProloguePlaysToItsEndThroughABranchAndLoadsTheBattle()
	{
		using (new Server()) {
			NewPlayerAtHome();
			Read(() => GameObject.Find("BtnBranch1") != null);
			Assert.Equal("ヒナノ", Story()._CharaName.text);
			SpriteRenderer face = Story().transform.Find("hinano/hinano_face").GetComponent<SpriteRenderer>();
			Flow.Until(() => face.sprite != null, "her face, from the files the tutorial fetched");
			Flow.Tap("BtnScreen");	// a branch waits for its buttons
			Assert.NotNull(GameObject.Find("BtnBranch0"));
			Flow.Tap("BtnBranch1");
			Read(() => Story()._TextMessage.text == "逃げ道はなかった。");
			Assert.Equal("", Story()._CharaName.text);
			Read(() => Story() == null);
			Flow.Until(() => Application.loadedLevelName == "Sc05Battle", "the battle");
		}
	}

	[Fact]
	public void AMemoryIsReplayedAndTheHomeComesBackToTheMemories()
	{
		using (var server = new Server()) {
			OthersMenu(server);
			Flow.Tap("BtnMemoryList");
			Flow.Tap("BtnChapter");
			Assert.Single(Host.AllObjects(), g => g.name == "BtnChapter");	// the prologue; chapter 1's story is not cleared
			Flow.Tap("BtnScenario");
			Assert.Null(Find<Sc03HomeViewCtrl>());
			Flow.Until(() => Story()._TextMessage.text != "", "the story's text");
			Flow.Tap("BtnSkip");
			Flow.Until(() => Find<MemoriesMenuCtrl>() != null, "the memories again");
			Assert.Equal("Sc03Home", Application.loadedLevelName);
			// Home from the menu bar: the header, hidden for the memories, slides back in.
			Flow.Tap("BtnMenuHome");
			Flow.Until(() => Find<HomeMenuCtrl>() != null, "home");
			Flow.Run(0.5f);
			Assert.Equal(0f, GameObject.Find("HeaderArea").transform.localPosition.y);
		}
	}

	// The tutorial's bubble leading to the given step, once it takes taps.
	internal static void Bubble(string next)
	{
		Flow.Until(() => UnityEngine.Object.FindObjectsOfType(typeof(TutorialWindowCtrl)).Any(w => ((TutorialWindowCtrl)w).mNextScene == next), "the bubble before " + next);
		Host.Run(0.6f);
	}

	[Fact]
	public void TheOthersMenuShowsTheLegalTextsMailsSupportAndShowsTheCredits()
	{
		using (var server = new Server()) {
			OthersMenu(server);
			Assert.True(Player.Tap("HeaderArea/TxtUserName"));	// the home's header, moved off for the menu: nothing under it
			Flow.Run(0.5f);
			Assert.Null(GameObject.Find("UserOption"));
			Flow.Tap("BtnPolicy");
			Assert.Equal("利用規約", Find<PolyceCtrl>().TitleText.text);
			Flow.Tap("PrivacyBtn");
			Assert.Equal("個人を特定する情報は集めません。", Find<PolyceCtrl>().MessageText.text);
			Flow.Tap("BackBtn");
			Assert.Null(Find<PolyceCtrl>());
			Flow.Tap("BtnSupport");
			Flow.Tap("BtnMail");
			Assert.Matches("^mailto:[^?]+@[^?]+\\?subject=", Application.openedURLs.Last());
			Assert.Contains(Uri.EscapeDataString("ユーザー名:ハルカ"), Application.openedURLs.Last());
			Flow.Tap("CloseWindow");
			Flow.Tap("BtnCredit");
			Host.Run(0.5f);	// its collider comes on once it has faded in
			Flow.Tap("Credit");
			Assert.Null(GameObject.Find("Credit"));
		}
	}

	[Fact]
	public void ACostumesDetailClosesToTheCostumeListWhichTurnsItsPages()
	{
		using (var server = new Server()) {
			OthersMenu(server);
			Flow.Tap("BtnCosList");
			Flow.Tap("CosIcon(Clone)#1");	// Emika's first costume, the one player 1 owns
			Flow.Until(() => GameObject.Find("CosView(Clone)") != null, "the costume's detail");
			Flow.Tap("CosView(Clone)/BtnClose");
			Assert.Null(GameObject.Find("CosView(Clone)"));
			Flow.Tap("BtnBottom");
			Assert.True(GameObject.Find("BtnBottom") == null && GameObject.Find("BtnTop") != null, "the second page");
			Flow.Tap("BtnTop");
			Assert.NotNull(GameObject.Find("BtnBottom"));
		}
	}

	[Fact]
	public void HelpShowsATopicsTextAndTurnsItsPages()
	{
		using (var server = new Server()) {
			OthersMenu(server);
			Flow.Tap("BtnHelp");
			Func<string> first = () => GameObject.Find("HelpMenuGroup").transform.GetChild(0).GetComponent<HelpMenuCtrl>().BtnMessage.text;
			Assert.Equal(ConstHelp.HELP_TITLE[0], first());
			Flow.Tap("ViewHelp(Clone)");
			Assert.Equal(ConstHelp.HELP_MESSAGE[0], Find<menuWindowCtrl>().HelpMessage.text);
			Flow.Tap("CloseWindow");
			Flow.Tap("RightArrow");
			Assert.Equal(ConstHelp.HELP_TITLE[12], first());
		}
	}

	[Fact]
	public void LeavingTheAppSchedulesThePushNoticesAndAStartFromOneIsLogged()
	{
		using (var server = new Server()) {
			string dir = NewPlayerAtHome();
			Host.Reset();
			AlertView.tappedMessage = "スタミナが回復したよ！";
			try {
				Player.Start(dir);
				Flow.Until(() => { lock (server.Output) return server.Output.Any(l => l.Contains(": push")); }, "push-log");
			} finally {
				AlertView.tappedMessage = null;
			}
			Host.ApplicationPause(true);
			Assert.Equal(new[] { "スタミナが回復したよ！", "魔獣が街に現れた！" }, AlertView.scheduled.Select(n => n.message));
			Assert.Equal(new[] { 86400, 259200 }, AlertView.scheduled.Select(n => n.delaySeconds));
			Host.ApplicationPause(false);
			Assert.Empty(AlertView.scheduled);
		}
	}

	[Fact]
	public void MaintenanceAnswersTheTitleTapWithAPopupWhoseOkReloadsTheTitle()
	{
		using (var server = new Server()) {
			Restart(NewPlayerAtHome());
			Flow.ServerExec(server, "UPDATE server_settings SET value = '1' WHERE name = 'maintenance'");
			TitleCtrl title = Find<TitleCtrl>();
			Flow.Tap("BtnMoveHome");
			Flow.Until(() => Flow.Popup().Contains("メンテナンス中"), "maintenance popup");
			Flow.Tap("NoButton");
			Flow.Until(() => title == null && Find<TitleCtrl>() != null, "the title again");
		}
	}

	[Fact]
	public void ANetworkErrorsRetryResendsTheRequest()
	{
		using (new Server()) {
			Restart(NewPlayerAtHome());
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
			Flow.Tap("BtnMoveHome");
			Flow.Until(() => Flow.Popup().Contains("通信エラー"), "retry popup");
			Environment.SetEnvironmentVariable("http_proxy", proxy);
			Flow.Tap("NoButton");
			Flow.Until(() => Story() != null, "the tutorial's home after the retry");
		}
	}

	[Fact]
	public void DemoModePlaysItsStoryOverAndOver()
	{
		using (new Server()) {
			NewPlayerAtHome(() => GameCtrl.GetInstance()._isDemo = true);
			for (int round = 0; round < 2; round++) {
				StoryCtrl story = Story();
				Assert.Equal("Sc03Demo", Application.loadedLevelName);
				Flow.Tap("BtnSkip");
				Flow.Until(() => story == null && Story() != null, "the demo again");
			}
		}
	}
}
