using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the Player does, on a fresh data folder, and drives its frames.
public static class Game
{
	public static string Start()
	{
		Host.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "girls-test-" + Guid.NewGuid().ToString("N"));
		Player.Start(dir);
		return dir;
	}

	// Through the boot scene to the splash, where GameCtrl.Awake has made girls.db.
	public static string StartToSplash()
	{
		string dir = Start();
		Until(() => GameCtrl.GetInstance() != null, 5, "GameCtrl");
		return dir;
	}

	public static void Until(Func<bool> done, float seconds, string what)
	{
		Assert.True(Host.RunUntil(done, seconds), "timed out waiting for " + what);
	}
}
