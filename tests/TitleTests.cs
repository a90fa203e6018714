using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

// From the start to the home screen, on taps through the Player's scenes, against the stand-in server.
public class TitleTests
{
	[Fact]
	public void SplashGoesToTitleByItsTimerOrByATapOnceTheNoticeIsShown()
	{
		Game.Start();
		Game.Until(() => Application.loadedLevelName == "Sc01Splash", 2, "splash");
		float start = Time.time;
		Game.Until(() => Application.loadedLevelName == "Sc02Title", 12, "title by timer");
		Assert.InRange(Time.time - start, 8f, 9.5f);

		Game.Start();
		Game.Until(() => Application.loadedLevelName == "Sc01Splash", 2, "splash");
		Host.Run(2);
		GameObject notice = GameObject.Find("Sc01Splash").GetComponent<Sc01SplashViewCtrl>().Window;
		Flow.Tap("Sc01Splash");
		Assert.False(notice.activeSelf);
		Host.Run(3.5f);
		Assert.True(notice.activeSelf);
		Flow.Tap("Sc01Splash");
		Host.Run(0.1f);
		Assert.Equal("Sc02Title", Application.loadedLevelName);
	}

	[Fact]
	public void FirstRunAgreesToTheTermsCreatesTheUserAndFetchesTheTutorialAssets()
	{
		using (var server = new Server()) {
			string dir = Flow.ToTitle();
			Assert.True(GameObject.Find("BtnDataMigration").activeSelf);
			Flow.Tap("BtnMoveHome");
			Flow.Tap("CloseWindow");
			Assert.Equal("利用規約に同意しますか？", AlertViewCtrl.Instance.messageText[1].text);
			Flow.Tap("YesButton");
			Flow.Until(() => Application.loadedLevelName == "Sc03Home", "home");

			long id = (int)Flow.Local("SELECT id FROM t_users").Rows.Single()["id"];
			Assert.Equal(1L, Flow.ServerScalar(server, "SELECT COUNT(*) FROM t_users WHERE id = ? AND uuid IS NOT NULL", id));
			Assert.Equal(6, Flow.Local("SELECT id FROM t_characters").Rows.Count);
			Assert.NotEqual(0, Flow.Local("SELECT id FROM t_items").Rows.Count);
			Assert.Equal(1, PlayerPrefs.GetInt("InitPlayerDataName"));
			Assert.True(GameCtrl.GetInstance()._IsTutorial);
			// ScenarioCharacters 7-10 and ChapterBackground 1 and 7, through BackDownload's download view
			Assert.Equal(6, Flow.Local("SELECT id FROM t_resources_manager").Rows.Count);
			Assert.True(File.Exists(Path.Combine(dir, "Android/ChapterBackground/1/001_chapter_background")));
			foreach (string folder in new[] { "ScenarioCharacters/7", "ScenarioCharacters/8", "ScenarioCharacters/9", "ScenarioCharacters/10", "ChapterBackground/7" })
				Assert.True(Directory.Exists(Path.Combine(dir, "Android", folder)) && Directory.GetFiles(Path.Combine(dir, "Android", folder)).Length > 0, folder);
		}
	}

	[Fact]
	public void ACreateUserAnswerRefusingTheNameWith801LeavesNoUser()
	{
		using (var server = new Server()) {
			Flow.ServerExec(server, "INSERT INTO m_ng_words (word) VALUES ('user')");
			Flow.ToTitle();
			Flow.Tap("BtnMoveHome");
			Flow.Tap("CloseWindow");
			Flow.Tap("YesButton");
			Flow.Settle(3);
			Assert.Equal("Sc02Title", Application.loadedLevelName);
			Assert.Equal(0, Flow.Local("SELECT id FROM t_users").Rows.Count);
			Assert.Equal(0L, Flow.ServerScalar(server, "SELECT COUNT(*) FROM t_users WHERE uuid IS NOT NULL"));
			Assert.Equal(0, PlayerPrefs.GetInt("InitPlayerDataName", 1));
		}
	}

	[Fact]
	public void MigrationReplacesTheUserTablesWithTheServersAnswer()
	{
		using (var server = new Server()) {
			Flow.Migrate(server, Flow.OldPhone(server));
			DataRow user = Flow.Local("SELECT id, uuid, name FROM t_users").Rows.Single();
			Assert.Equal(Flow.User, (long)(int)user["id"]);
			Assert.Equal("Saki", user["name"]);
			Assert.Equal(Flow.ServerScalar(server, "SELECT uuid FROM t_users WHERE id = ?", Flow.User), user["uuid"]);
			Assert.Equal(1, (int)Flow.Local("SELECT m_chara_id FROM t_characters").Rows.Single()["m_chara_id"]);
			Assert.Equal(5, Flow.Local("SELECT id FROM t_teams").Rows.Count);
			Assert.Equal(1, PlayerPrefs.GetInt("MobileChangeFlg"));
			Assert.Equal(1, PlayerPrefs.GetInt("tutorialCompleteFlg"));
			Assert.False(GameObject.Find("DataMigrationWindow(Clone)"));
		}
	}

	[Fact]
	public void TheNextTitleTapLogsInUpdatesMasterDataDownloadsAssetsAndGoesHome()
	{
		// Resident player 1 moved here; then the next start, server (master.sql again) and game, on the same data.
		var first = new Server();
		string dir;
		using (first) dir = Flow.Migrate(first);
		using (var server = new Server(first.DataDir)) {
			Flow.ToTitle(dir);
			Assert.Equal(0, Flow.Local("SELECT id FROM m_items").Rows.Count);
			Flow.Tap("BtnMoveHome");
			TextMesh progress = GameObject.Find("TitleCtrl").GetComponent<TitleCtrl>()._DownloadView.GetComponent<DownloadView>()._ProgressText;
			long folders = (long)Flow.ServerScalar(server, "SELECT COUNT(DISTINCT folder) FROM m_asset_files");
			Flow.Until(() => progress.text == folders + "/" + folders, "download view done");
			Flow.Until(() => Application.loadedLevelName == "Sc03Home", "home");

			Assert.Equal(Flow.User, (long)GameCtrl.GetInstance().getPlayer().tableId);
			Assert.Equal(Flow.ServerScalar(server, "SELECT COUNT(*) FROM m_items"), (long)Flow.Local("SELECT id FROM m_items").Rows.Count);
			Assert.Equal(folders, (long)Flow.Local("SELECT id FROM t_resources_manager").Rows.Count);
			Assert.True(File.Exists(Path.Combine(dir, "Android/Costumes/1/001_costumes")));
			Assert.NotNull(GameCtrl.GetInstance().CostumeGachaSprite);
			Assert.Equal(0, PlayerPrefs.GetInt("MobileChangeFlg"));
		}
	}

	[Fact]
	public void ADownloadCutOffMidwayGoesBackToTheTitleToTryAgain()
	{
		using (var server = new Server()) {
			Flow.Migrate(server, Flow.OldPhone(server));
			Flow.Tap("BtnMoveHome");
			Flow.Until(() => GameObject.Find("DownloadView") != null, "download view");
			server.Dispose();
			Flow.Until(() => AlertViewCtrl.Instance.messageText[0].text == "ダウンロードに失敗しました。", "failure popup");
			Flow.Until(() => GameObject.Find("BtnMoveHome")?.GetComponent<BoxCollider>() != null, "title again");
			Assert.Equal(0, Flow.Local("SELECT id FROM t_resources_manager").Rows.Count);
		}
	}

	[Fact]
	public void AnUpdateAnswerWithABadTypeCodeStopsTheFirstRun()
	{
		var paths = new List<string>();
		using (new FakeServer(paths, path =>
			path == "login/create-user" ? "{\"result\":[{\"table\":\"t_users\",\"data\":[{\"id\":\"9\",\"uuid\":\"u9\",\"name\":\"x\"}]}]}"
			: path == "update-management/check-update" ? "{\"result\":[{\"type\":\"table\",\"update_table\":\"m_items\"}]}"
			: "{\"result\":[]}")) {
			Flow.ToTitle();
			Flow.Tap("BtnMoveHome");
			Flow.Tap("CloseWindow");
			Flow.Tap("YesButton");
			Flow.Until(() => paths.Count == 2, "check-update");
			Flow.Settle(3);
			Assert.Equal(new[] { "login/create-user", "update-management/check-update" }, paths.ToArray());
			Assert.Equal("Sc02Title", Application.loadedLevelName);
			Assert.Equal(0, Flow.Local("SELECT id FROM t_characters").Rows.Count);
			Assert.Equal("", PlayerPrefs.GetString("prefKeyLastModified"));
		}
	}

	// A server that answers each API path with the given JSON and records the paths.
	sealed class FakeServer : IDisposable
	{
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

		public FakeServer(List<string> paths, Func<string, string> answer)
		{
			listener.Start();
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
			new Thread(() => {
				try {
					while (true) {
						using (TcpClient c = listener.AcceptTcpClient())
						using (var s = new StreamReader(c.GetStream())) {
							string path = s.ReadLine().Split(' ')[1];
							int length = 0;
							for (string h; (h = s.ReadLine()) != "";)
								if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(h.Substring(15).Trim());
							s.Read(new char[length], 0, length);
							path = path.Substring(path.IndexOf("/public/") + 8);
							lock (paths) paths.Add(path);
							byte[] body = Encoding.UTF8.GetBytes(answer(path));
							byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
							c.GetStream().Write(head, 0, head.Length);
							c.GetStream().Write(body, 0, body.Length);
						}
					}
				} catch (SocketException) { } catch (ObjectDisposedException) { }
			}) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("http_proxy", null);
			listener.Stop();
		}
	}
}

// The steps the title and home tests share: taps, the way to the title, a device change as a resident player
// (their old phone's change code stored as issue-change-code stores it), and the server's and girls.db's rows.
public static class Flow
{
	// Frames (dt of game time each, at least a millisecond of real time for the server's answers) until done, for up to
	// two minutes of real time.
	public static void Until(Func<bool> done, string what, float dt = 1 / 60f) => Game.Until(done, 0, what, dt);

	// Where the game stands: its scene and an open popup's text.
	public static string Where()
	{
		GameObject popup = GameObject.Find("AlertView");
		return " (scene " + Application.loadedLevelName + (popup == null ? "" : ", popup " + string.Join("|", popup.GetComponentsInChildren<TextMesh>().Select(t => t.text))) + ")";
	}

	// The open popup's lines.
	public static string Popup() => string.Join("|", AlertViewCtrl.Instance.messageText.Select(t => t.text));

	// Frames for some game seconds, each with a millisecond of real time (for the game's threads and the server).
	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += 1 / 60f) {
			Host.Frame();
			Thread.Sleep(1);
		}
	}

	// Frames for some real seconds, for what must not happen.
	public static void Settle(double seconds)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds) {
			Host.Frame();
			Thread.Sleep(1);
		}
	}

	// A tap; NAME#N is the N-th object of that name.
	public static void Tap(string name)
	{
		Until(() => GameObject.Find(name.Split('#')[0]) != null, name);
		Run(0.1f);
		Assert.True(Player.Tap(name), name);
		Run(0.5f);
	}

	public static void Type(string text)
	{
		Flow.Until(() => TouchScreenKeyboard.Current != null, "keyboard");
		TouchScreenKeyboard.Submit(text);
		Run(0.3f);
	}

	public static string ToTitle(string dir = null)
	{
		dir = Game.Start(dir);
		Flow.Until(() => Application.loadedLevelName == "Sc02Title", "title");
		Host.Run(1);	// the start button shows 0.4 s after the title's start
		return dir;
	}

	// The player moved by Migrate, made on another phone by OldPhone.
	public static long User;

	// A player on another phone: created, given her first girl (with gun, costume and teams) and an item, her first
	// team as main team; that phone then issues a change code. Returns the temporary id and the code.
	public static string[] OldPhone(Server s)
	{
		var user = (IDictionary)((IList)((IDictionary)Post(s, "login/create-user", "name", "Saki")[0])["data"])[0];
		User = Convert.ToInt64(user["id"]);
		object[] who = { "id", User, "uuid", user["uuid"] };
		Post(s, "battle/new-character", who.Concat(new object[] { "characterId", 1 }).ToArray());
		Post(s, "item/item-add", who.Concat(new object[] { "itemParam", "[{\"m_items_id\":1,\"volume\":1}]" }).ToArray());
		object team = ServerScalar(s, "SELECT MIN(id) FROM t_teams WHERE user_id = ?", User);
		Post(s, "login/user-update", who.Concat(new object[] { "userParam", "{\"main_team_id\":" + team + "}" }).ToArray());
		var change = (IDictionary)Post(s, "user-mobile-change/issue-change-code", who)[0];
		return new[] { change["temporary_id"].ToString(), change["mobile_change_code"].ToString() };
	}

	// A call to the server from another phone ("id", id, "uuid", uuid, then the form fields), answered with its result.
	internal static IList Post(Server s, string path, params object[] fields)
	{
		var form = new System.Collections.Specialized.NameValueCollection();
		for (int i = 0; i < fields.Length; i += 2) form[(string)fields[i]] = fields[i + 1].ToString();
		using (var web = new WebClient { Proxy = null }) {
			byte[] answer = web.UploadValues("http://127.0.0.1:" + s.Port + "/game/public/" + path, form);
			return (IList)((IDictionary)MiniJSON.Json.Deserialize(Encoding.UTF8.GetString(answer)))["result"];
		}
	}

	// This (new) phone takes over a player: the ID and code typed on the title's migration window. Without a code:
	// resident player 1, whose code is stored as issue-change-code stores it.
	public static string Migrate(Server server, string[] code = null)
	{
		if (code == null) {
			User = 1;
			code = new[] { "123456", "ABCD2345" };
			ServerExec(server, "INSERT INTO t_user_mobile_changes (user_id, temporary_id, mobile_change_code, expiration_date) VALUES (1, ?, ?, ?)",
				code[0], code[1], DateTime.Now.AddDays(7).ToString("yyyy-MM-dd HH:mm:ss"));
		}
		string dir = EnterCode(code);
		Until(() => PlayerPrefs.GetInt("MobileChangeFlg") == 1, "migration");
		return dir;
	}

	// A fresh phone's title: the ID and code typed on the migration window and sent.
	public static string EnterCode(string[] code)
	{
		string dir = ToTitle();
		Tap("BtnDataMigration");
		Tap("pwInputColider");
		Type(code[0]);
		Tap("codeInputColider");
		Type(code[1]);
		Tap("SendCode");
		Tap("YesButton");
		return dir;
	}

	// Resident player 1 moved in (Migrate), then home.
	public static void ToHome(Server server)
	{
		Migrate(server);
		ToHome();
	}

	// The next title tap: login, updates, downloads, then the home screen.
	public static void ToHome()
	{
		Tap("BtnMoveHome");
		Until(() => GameObject.Find("HomeMenu") != null, "home");
	}

	public static DataTable Local(string sql) => new SqliteDatabase("girls.db").ExecuteQuery(sql);

	public static void ServerExec(Server s, string sql, params object[] args)
	{
		using (var c = new SqliteConnection("Data Source=" + s.Db)) {
			c.Open();
			using (var cmd = new SqliteCommand(sql, c)) {
				foreach (object a in args) cmd.Parameters.Add(new SqliteParameter { Value = a });
				cmd.ExecuteNonQuery();
			}
		}
	}

	public static object ServerScalar(Server s, string sql, params object[] args) => Scalar(s.Db, sql, args);

	// A value from a database file as it stands on disk (what another connection, or the next start, reads).
	public static object Scalar(string db, string sql, params object[] args)
	{
		using (var c = new SqliteConnection("Data Source=" + db)) {
			c.Open();
			using (var cmd = new SqliteCommand(sql, c)) {
				foreach (object a in args) cmd.Parameters.Add(new SqliteParameter { Value = a });
				return cmd.ExecuteScalar();
			}
		}
	}
}
