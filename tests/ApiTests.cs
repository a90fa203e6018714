using System;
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

	[Fact]
	public void ServerRefusalsOpenTheGamesPopups()
	{
		using (var server = new Server()) {
			Game.StartToSplash();
			CreateUser();

			Flow.ServerExec(server, "UPDATE server_settings SET value = '9.0.0' WHERE name = 'min_app_version'");
			Api<BGApi_user>().serverUserCheck();
			Game.Until(() => Flow.Popup().Contains("アップデートのお知らせ"), 60, "update popup");
			Flow.ServerExec(server, "UPDATE server_settings SET value = '1.0.0' WHERE name = 'min_app_version'");

			new SqliteDatabase("girls.db").ExecuteNonQuery("UPDATE t_users SET uuid = 'someone-else'");
			Api<BGApi_user>().serverUserCheck();
			Game.Until(() => Flow.Popup().Contains("ユーザー認証不可"), 60, "unknown user popup");
		}
	}
}
