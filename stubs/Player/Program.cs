// Stand-in for the Unity player: sets the data paths, builds each scene's root objects, runs frames in real time
// and plays each line of standard input as a finger: "tap NAME" (object name or path; NAME#N = its N-th active
// object), "drag FROM TO [SECONDS]" (pressed on FROM, held still, moved onto TO, lifted), "flick NAME
// left|right|up|down", "hold NAME SECONDS" (a finger resting on it), "type TEXT" (on-screen keyboard), "wait SECONDS",
// "pause" / "resume" (the app left and reopened). End of input ends the player.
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
		AlertView.tappedMessage = Environment.GetEnvironmentVariable("PUSH_TAP");	// opened from a local notice (its message)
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
		case "drag":
		case "flick":
			string[] a = arg.Split(' ');
			bool done = verb == "flick" ? a.Length == 2 && Flick(a[0], a[1]) : a.Length >= 2 && Drag(a[0], a[1],
				a.Length > 2 ? float.Parse(a[2], System.Globalization.CultureInfo.InvariantCulture) : 0);
			if (!done) Console.WriteLine("player: cannot " + verb + " " + arg);
			return 0.3;
		case "hold":
			string[] h = arg.Split(' ');
			if (h.Length != 2 || !Hold(h[0], float.Parse(h[1], System.Globalization.CultureInfo.InvariantCulture)))
				Console.WriteLine("player: cannot hold " + arg);
			return 0.3;
		case "pause":	// the app sent to the background, and back
		case "resume":
			Host.ApplicationPause(verb == "pause");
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
		if (!Point(name, out Vector3 pos)) return false;
		Finger(pos, TouchPhase.Began);
		Finger(pos, TouchPhase.Ended);
		Input.SetTouches();
		return true;
	}

	// A finger pressed on from, held still for hold seconds, moved onto to (in one step), kept there a moment, lifted.
	public static bool Drag(string from, string to, float hold)
	{
		if (!Point(from, out Vector3 p) || !Point(to, out Vector3 q)) return false;
		Finger(p, TouchPhase.Began);
		for (float t = 0; t < hold; t += FrameTime) Finger(p, TouchPhase.Stationary);
		for (int i = 0; i < 10; i++) Finger(q, TouchPhase.Moved);
		Finger(q, TouchPhase.Ended);
		Input.SetTouches();
		return true;
	}

	// A finger resting on the named object for some seconds (buttons that act while held, such as the battle's).
	public static bool Hold(string name, float seconds)
	{
		if (!Point(name, out Vector3 p)) return false;
		Finger(p, TouchPhase.Began);
		for (float t = 0; t < seconds; t += FrameTime) Finger(p, TouchPhase.Stationary);
		Finger(p, TouchPhase.Ended);
		Input.SetTouches();
		return true;
	}

	// A quick swipe from the named object, a third of the screen in the given direction.
	public static bool Flick(string name, string direction)
	{
		if (!Point(name, out Vector3 p)) return false;
		Vector3 d = direction == "left" ? Vector3.left : direction == "right" ? Vector3.right : direction == "up" ? Vector3.up : Vector3.down;
		Vector3 q = p + Vector3.Scale(d, new Vector3(Screen.width, Screen.height, 0)) / 3;
		Finger(p, TouchPhase.Began);
		Finger(q, TouchPhase.Moved);
		Finger(q, TouchPhase.Ended);
		Input.SetTouches();
		return true;
	}

	// The screen point of a named active object (NAME#N: the N-th, from 1), through the camera its touch uses.
	static bool Point(string name, out Vector3 pos)
	{
		pos = Vector3.zero;
		int hash = name.LastIndexOf('#');
		GameObject target = hash < 0 ? GameObject.Find(name) : null;
		if (hash >= 0 && int.TryParse(name.Substring(hash + 1), out int n))
			foreach (GameObject go in Host.AllObjects())
				if (go.activeInHierarchy && go.name == name.Substring(0, hash) && --n == 0) { target = go; break; }
		if (target == null) return false;
		TouchCtrl touch = target.GetComponent<TouchCtrl>();
		Camera cam = touch != null && touch._ActionCamera != null ? touch._ActionCamera : Camera.main;
		if (cam == null) return false;
		Collider col = target.GetComponent<Collider>();
		pos = cam.WorldToScreenPoint(col != null ? col.bounds.center : target.transform.position);
		return true;
	}

	// One frame with the finger (mouse and first touch together, as on Android) at pos in the given phase.
	static void Finger(Vector3 pos, TouchPhase phase)
	{
		Input.SetMouse(pos, phase != TouchPhase.Ended);
		Input.SetTouches(new Touch(0, pos, phase));
		Host.Frame(FrameTime);
		if (phase == TouchPhase.Stationary) Thread.Sleep((int)(FrameTime * 1000));	// a finger held takes its time, as the game's loads do
	}
}
