using System;
using System.Collections;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

// The API layer end to end: the game's BGApi_* singletons, created on demand, talk to the stand-in server through
// http_proxy, and frames run until their callbacks; answers land in girls.db or open the game's popups.
public class ApiTests
{
	static T Api<T>() where T : MonoBehaviour => SingletonMonoBehaviour<T>.Instance;

	static void Call(string what, Action<Action> start)
	{
		bool done = false;
		start(() => done = true);
		Game.Until(() => done, 60, what);
	}

	static void CreateUser() => Call("create-user", done => Api<BGApi_user>().createUserData(r => done()));

	static string Popup() => string.Join("|", AlertViewCtrl.Instance.messageText.Select(t => t.text));

	static void ServerSetting(Server server, string name, string value)
	{
		using (var c = new SqliteConnection("Data Source=" + server.Db)) {
			c.Open();
			using (var cmd = new SqliteCommand("UPDATE server_settings SET value = @v WHERE name = @n", c)) {
				cmd.Parameters.AddWithValue("@v", value);
				cmd.Parameters.AddWithValue("@n", name);
				cmd.ExecuteNonQuery();
			}
		}
	}

	[Fact]
	public void UserIsCreatedThenLogsInAndMasterDataLandsInGirlsDb()
	{
		using (new Server()) {
			Game.StartToSplash();
			CreateUser();
			TUsers user = BaseEntity.selectALL<TUsers>().Single();
			Assert.NotEmpty(user.uuid);
			Assert.Single(BaseEntity.selectALL<TUserParams>());

			Call("login", done => Api<BGApi_user>().serverUserCheck(r => done()));
			Call("check-update", done => Api<BGApi_update_manager>().checkUpdate(r => done()));
			Assert.NotEmpty(BaseEntity.selectALL<MStages>());
			Assert.NotEqual("", PlayerPrefs.GetString("prefKeyLastModified"));
		}
	}

	[Fact]
	public void EncryptedRequestsAndAnswersMakeTheSameRoundTrip()
	{
		using (new Server()) {
			Game.StartToSplash();
			GameCtrl.GetInstance()._isEncryption = true;
			CreateUser();
			PlayerEntity p = new DataCtrl().getPlayer();
			p.coins = 1234;
			Call("param-update", done => Api<BGApi_user>().updateUserParamData(p, r => done()));
			Assert.Equal(1234, new DataCtrl().getPlayer().coins);
		}
	}

	[Fact]
	public void ServerRefusalsOpenTheGamesPopupsAndANgNameCallsBackWithNull()
	{
		using (var server = new Server()) {
			Game.StartToSplash();
			CreateUser();

			PlayerEntity p = new DataCtrl().getPlayer();
			p.playerName = "admin";
			IDictionary answer = new Hashtable();
			Call("user-update", done => Api<BGApi_user>().updateUserData(p, r => { answer = r; done(); }));
			Assert.Null(answer);
			Assert.True(Api<BGApi_user>().ErrorName);

			ServerSetting(server, "maintenance", "1");
			Api<BGApi_user>().serverUserCheck();
			Game.Until(() => Popup().Contains("メンテナンス中"), 60, "maintenance popup");
			ServerSetting(server, "maintenance", "0");

			ServerSetting(server, "min_app_version", "9.0.0");
			Api<BGApi_user>().serverUserCheck();
			Game.Until(() => Popup().Contains("アップデートのお知らせ"), 60, "update popup");
			ServerSetting(server, "min_app_version", "1.0.0");

			new SqliteDatabase("girls.db").ExecuteNonQuery("UPDATE t_users SET uuid = 'someone-else'");
			Api<BGApi_user>().serverUserCheck();
			Game.Until(() => Popup().Contains("ユーザー認証不可"), 60, "unknown user popup");
		}
	}

	[Fact]
	public void AServerThatDoesNotAnswerOffersARetry()
	{
		using (new Server()) {
			Game.StartToSplash();
			CreateUser();
		}
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
		try {
			Api<BGApi_user>().serverUserCheck();
			Game.Until(() => Popup().Contains("通信エラー"), 60, "retry popup");
			Assert.Contains("リトライ", string.Join("|", AlertViewCtrl.Instance.ButtonName.Select(t => t.text)));
		} finally {
			Environment.SetEnvironmentVariable("http_proxy", null);
		}
	}
}
