// Stand-in for UnityEngine: coroutines (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation) and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal AsyncOperation() { }
		public bool isDone { get; internal set; } = true;
		public float progress => isDone ? 1f : 0f;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, finished;    // done: stopped or finished; only a finished one releases its waiters
		internal object waitFor;          // what the last yield returned
		internal int yieldFrame;          // frame of that yield; plain waits resume in a later frame
		internal float resumeAt;          // WaitForSeconds deadline (scaled time)
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			running.Add(c);
			Step(c);
			return c;
		}

		// Runs c until its next yield (or its end), then records what it waits for.
		static void Step(Coroutine c)
		{
			while (!c.done) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (c.done) return;
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count > 0) continue;
					Finish(c);
					return;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = y;
				c.yieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				else if (y is Coroutine child && !child.done) child.waiters.Add(c);
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = c.finished = true;
			foreach (Coroutine w in c.waiters)
				if (!w.done && ReferenceEquals(w.waitFor, c)) Step(w);
			c.waiters.Clear();
		}

		static bool Ready(Coroutine c)
		{
			object y = c.waitFor;
			if (y is WaitForEndOfFrame) return false;
			if (Time.frameCount <= c.yieldFrame) return false;
			if (y is WaitForSeconds) return Time.time >= c.resumeAt;
			if (y is Coroutine child) return child.finished;
			if (y is WWW www) return www.isDone;
			if (y is AsyncOperation op) return op.isDone;
			return true;
		}

		// The frame's coroutine pass (after Update).
		internal static void Resume()
		{
			foreach (Coroutine c in running.ToArray())
				if (!c.done && Ready(c)) Step(c);
			running.RemoveAll(c => c.done);
		}

		internal static void ResumeEndOfFrame()
		{
			foreach (Coroutine c in running.ToArray())
				if (!c.done && c.waitFor is WaitForEndOfFrame) Step(c);
			running.RemoveAll(c => c.done);
		}

		// Stops the owner's coroutines: those started by that method name, or all when name is null.
		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in running)
				if (ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName)) c.done = true;
		}

		internal static void Clear() => running.Clear();
	}

	internal static class Invokes
	{
		sealed class Call { public MonoBehaviour owner; public string name; public float at; public bool done; }
		static readonly List<Call> calls = new List<Call>();

		internal static void Add(MonoBehaviour owner, string name, float time) =>
			calls.Add(new Call { owner = owner, name = name, at = Time.time + time });

		internal static void Cancel(MonoBehaviour owner)
		{
			foreach (Call c in calls) if (ReferenceEquals(c.owner, owner)) c.done = true;
		}

		// Due calls, in order of their time; they fire on inactive objects too (as Unity), not on destroyed ones.
		internal static void Run()
		{
			var due = calls.FindAll(c => !c.done && Time.time >= c.at);
			due.Sort((a, b) => a.at.CompareTo(b.at));
			foreach (Call c in due) {
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				c.done = true;
				MethodInfo m = Messages.Pick(c.owner.GetType(), c.name, false, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + c.owner.GetType().Name + "." + c.name + " couldn't be called.");
				else Messages.Call(m, c.owner, null);
			}
			calls.RemoveAll(c => c.done);
		}

		internal static void Clear() => calls.Clear();
	}
}
