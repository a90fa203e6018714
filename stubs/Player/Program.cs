// Stand-in for the Unity player: sets the data paths, builds each scene's root objects, runs frames in real time
// and plays each line of standard input as a finger: "tap NAME" (object name or path), "type TEXT" (on-screen
// keyboard), "wait SECONDS". End of input ends the player.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Player
{
	public const float FrameTime = 1f / 60f;

	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "playerdata"));
		var lines = new BlockingCollection<string>();
		new Thread(() => {
			string l;
			while ((l = Console.ReadLine()) != null) lines.Add(l);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		var clock = Stopwatch.StartNew();
		double last = 0, busyUntil = 0;
		while (!Application.isQuitting) {
			double now = clock.Elapsed.TotalSeconds;
			if (now >= busyUntil && lines.TryTake(out string line)) {
				busyUntil = now + Play(line);
			} else if (now >= busyUntil && lines.IsCompleted) {
				break;
			}
			Host.Frame((float)Math.Min(now - last, 0.1));
			last = now;
			Thread.Sleep(10);
		}
		return 0;
	}

	// Sets the data paths and loads the boot scene (build index 0), as the Unity player does at launch.
	public static void Start(string dataPath)
	{
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		Application.streamingAssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
		Host.SceneBuilder = Scenes.Build;
		Scenes.Build(Scenes.Boot);
	}

	// One line of input; returns how long the player waits before the next line.
	static double Play(string line)
	{
		line = line.Trim();
		int sp = line.IndexOf(' ');
		string verb = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1);
		switch (verb) {
		case "tap":
			if (!Tap(arg)) Console.WriteLine("player: nothing to tap named " + arg);
			return 0.3;
		case "type":
			if (TouchScreenKeyboard.Current == null) Console.WriteLine("player: no keyboard is open");
			else TouchScreenKeyboard.Submit(arg);
			return 0.3;
		case "wait":
			return double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
		case "":
			return 0;
		default:
			Console.WriteLine("player: unknown command " + verb);
			return 0;
		}
	}

	// A finger pressed and lifted on the named active object: mouse and first touch together, as on Android.
	public static bool Tap(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null) return false;
		TouchCtrl touch = target.GetComponent<TouchCtrl>();
		Camera cam = touch != null && touch._ActionCamera != null ? touch._ActionCamera : Camera.main;
		if (cam == null) return false;
		Collider col = target.GetComponent<Collider>();
		Vector3 pos = cam.WorldToScreenPoint(col != null ? col.bounds.center : target.transform.position);
		Input.SetMouse(pos, true);
		Input.SetTouches(new Touch(0, pos, TouchPhase.Began));
		Host.Frame(FrameTime);
		Input.SetMouse(pos, false);
		Input.SetTouches(new Touch(0, pos, TouchPhase.Ended));
		Host.Frame(FrameTime);
		Input.SetTouches();
		return true;
	}
}
