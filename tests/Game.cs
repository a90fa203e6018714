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

	// Frames of 1/60 s of game time until done, for at most the given game time; each frame also lets a
	// millisecond of real time pass, so that answers from the server (on other threads) can arrive.
	public static void Until(Func<bool> done, float seconds, string what)
	{
		Assert.True(Host.RunUntil(() => { System.Threading.Thread.Sleep(1); return done(); }, seconds), "timed out waiting for " + what + Flow.Where());
	}
}
