using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the Player does, on a fresh data folder, and drives its frames.
public static class Game
{
	// On a fresh data folder, or on the given one of an earlier start.
	public static string Start(string dir = null)
	{
		Host.Reset();
		dir = dir ?? Path.Combine(Path.GetTempPath(), "girls-test-" + Guid.NewGuid().ToString("N"));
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

	// Frames of dt game time until done, for at least the given game time and at least two minutes of real time (the
	// server's answers and the game's own threads keep real time, which a slow machine stretches); each frame also
	// lets a millisecond of real time pass.
	public static void Until(Func<bool> done, float seconds, string what, float dt = 1 / 60f)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		for (float t = 0; !done(); t += dt) {
			Assert.True(t < seconds || clock.Elapsed.TotalSeconds < 120, "timed out waiting for " + what + Flow.Where());
			Host.Frame(dt);
			System.Threading.Thread.Sleep(1);
		}
	}
}
