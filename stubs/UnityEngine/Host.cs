// Stand-in for UnityEngine: the player loop (Host: frames, lifecycle, destruction, scene loads), Time and Application.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> SceneBuilder;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		internal static bool quitRequested;

		public static IEnumerable<GameObject> AllObjects() => objects.FindAll(g => !g.destroyed);

		// One frame: time, input, Start, physics, Update, coroutines and Invokes, Start of what they made, LateUpdate,
		// end-of-frame coroutines, a pending scene load, then the objects whose Destroy is due.
		public static void Frame(float dt = 1 / 60f)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			RunStarts();
			Physics.Simulate(Time.deltaTime);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Live(b)) Call(b, Messages.Of(b).Update);
			Coroutines.Resume();
			Invokes.Run();
			RunStarts();	// what Update, the coroutines and Invokes made starts within this frame, before its Destroys
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Live(b)) Call(b, Messages.Of(b).LateUpdate);
			Coroutines.ResumeEndOfFrame();
			if (pendingLevel != null) LoadLevelNow();
			DestroyDue();
			if (quitRequested) {
				quitRequested = false;
				Messages.SendToAll("OnApplicationQuit", false, null);
			}
		}

		public static void Run(float seconds, float dt = 1 / 60f)
		{
			for (float t = 0; t < seconds - dt * 0.001f; t += dt) Frame(dt);
		}

		// The app going to / coming back from the background: OnApplicationPause(bool) on every active object.
		public static void ApplicationPause(bool paused) => Messages.SendToAll("OnApplicationPause", true, paused);

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.tr.parentField == null) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			pendingLevel = null;
			quitRequested = false;
			Time.Reset();
			Application.Reset();
		}

		static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.go.activeInHierarchy;

		internal static void Call(MonoBehaviour b, MethodInfo m)
		{
			if (m != null) Messages.Call(m, b, null);
		}

		// Start once, before a behaviour's first Update (also for behaviours added by another's Start).
		static void RunStarts()
		{
			for (bool any = true; any;) {
				any = false;
				foreach (MonoBehaviour b in behaviours.ToArray()) {
					if (b.started || !b.awoken || !Live(b)) continue;
					b.started = any = true;
					Call(b, Messages.Of(b).Start);
				}
			}
		}

		// Turns a tree built inactive into a prefab asset: out of the scene (not found, updated or hit, kept across
		// scene loads) and active, so that Instantiate puts live copies of it into the scene.
		public static GameObject Prefab(GameObject root)
		{
			foreach (GameObject g in root.tr.Subtree()) {
				objects.Remove(g);
				foreach (Component c in g.components) if (c is MonoBehaviour b) behaviours.Remove(b);
			}
			root.activeSelfField = true;
			return root;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			foreach (Component c in go.components) if (c is MonoBehaviour b) behaviours.Add(b);
		}

		// Awake on first activation, then OnEnable if enabled.
		internal static void Activate(MonoBehaviour b)
		{
			Messages.Callbacks cb = Messages.Of(b);
			if (!b.awoken) {
				b.awoken = true;
				Call(b, cb.Awake);
			}
			if (!b.destroyed && b.enabled && b.go.activeInHierarchy) Call(b, cb.OnEnable);
		}

		// Applies change to root's subtree, then runs Awake/OnEnable for what became active and stops the
		// coroutines of what became inactive.
		internal static void ChangeActive(GameObject root, Action change)
		{
			var gos = new List<GameObject>(root.tr.Subtree());
			var was = gos.ConvertAll(g => g.activeInHierarchy);
			change();
			var wake = new List<MonoBehaviour>();
			for (int i = 0; i < gos.Count; i++) {
				bool now = gos[i].activeInHierarchy;
				if (now == was[i] || gos[i].destroyed) continue;
				foreach (Component c in gos[i].components) {
					if (!(c is MonoBehaviour b)) continue;
					if (now) wake.Add(b); else Coroutines.Stop(b, null);
				}
			}
			foreach (MonoBehaviour b in wake)
				if (!b.destroyed && b.go.activeInHierarchy) Activate(b);
		}

		internal static void ActivateTree(GameObject root)
		{
			var wake = new List<MonoBehaviour>();
			foreach (GameObject g in root.tr.Subtree())
				if (g.activeInHierarchy)
					foreach (Component c in g.components) if (c is MonoBehaviour b) wake.Add(b);
			foreach (MonoBehaviour b in wake)
				if (!b.destroyed && b.go.activeInHierarchy) Activate(b);
		}

		internal static void QueueDestroy(Object obj, float delay) =>
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, delay > 0 ? Time.time + delay : float.NegativeInfinity));

		static void DestroyDue()
		{
			for (int pass = 0; pass < 100; pass++) {
				var due = pendingDestroy.FindAll(p => p.Value <= Time.time);
				if (due.Count == 0) return;
				pendingDestroy.RemoveAll(p => p.Value <= Time.time);
				foreach (var p in due) if (!p.Key.destroyed) DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go) {
				var gos = new List<GameObject>(go.tr.Subtree());
				foreach (GameObject g in gos)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, Messages.Of(b).OnDestroy);
				if (go.destroyed) return;
				go.tr.parentField?.RemoveChild(go.tr);
				foreach (GameObject g in gos) {
					foreach (Component c in g.components) Dispose(c);
					g.destroyed = true;
				}
				objects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
			} else if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not allowed. Destroy the game object instead.");
			} else if (obj is Component c) {
				if (c is MonoBehaviour b && b.awoken) Call(b, Messages.Of(b).OnDestroy);
				if (c.destroyed) return;
				Dispose(c);
				c.go.components.RemoveAll(x => ReferenceEquals(x, c));
				behaviours.RemoveAll(x => x.destroyed);
			} else {
				obj.destroyed = true;
			}
		}

		static void Dispose(Component c)
		{
			if (c is MonoBehaviour b) {
				Coroutines.Stop(b, null);
				Invokes.Cancel(b);
			}
			c.destroyed = true;
		}

		// Application.LoadLevel taking effect: the old scene goes (but DontDestroyOnLoad roots), the host builds the new one.
		static void LoadLevelNow()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.tr.parentField == null && !go.dontDestroyOnLoad) DestroyNow(go);
			Application.loadedLevelName = level;
			SceneBuilder?.Invoke(level);
		}
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = 0;
			timeScale = 1;
			frameCount = 0;
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Environment.CurrentDirectory;
		public static string streamingAssetsPath { get; set; } = System.IO.Path.Combine(Environment.CurrentDirectory, "StreamingAssets");
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		public static bool isPlaying => true;
		public static bool isQuitting { get; private set; }
		public static readonly List<string> openedURLs = new List<string>();

		// Takes effect at the end of the frame (see Host.Frame).
		public static void LoadLevel(string name) { Host.pendingLevel = name; }

		// The phone opens the URL's app; here it is recorded and shown in the log.
		public static void OpenURL(string url) { lock (openedURLs) openedURLs.Add(url); Debug.Log("OpenURL " + url); }

		public static void Quit()
		{
			if (isQuitting) return;
			isQuitting = true;
			Host.quitRequested = true;
		}

		internal static void Reset()
		{
			loadedLevelName = "";
			targetFrameRate = -1;
			isQuitting = false;
			lock (openedURLs) openedURLs.Clear();
		}
	}
}
