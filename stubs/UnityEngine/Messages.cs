// Stand-in for UnityEngine: message dispatch by method name through reflection (SendMessage, Unity callbacks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> candidates = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<Type, Callbacks> callbacks = new Dictionary<Type, Callbacks>();

		internal sealed class Callbacks
		{
			public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDestroy;
		}

		internal static Callbacks Of(MonoBehaviour b)
		{
			Type t = b.GetType();
			if (!callbacks.TryGetValue(t, out Callbacks c))
				callbacks[t] = c = new Callbacks {
					Awake = Pick(t, "Awake", false, null), OnEnable = Pick(t, "OnEnable", false, null),
					Start = Pick(t, "Start", false, null), Update = Pick(t, "Update", false, null),
					LateUpdate = Pick(t, "LateUpdate", false, null), OnDestroy = Pick(t, "OnDestroy", false, null),
				};
			return c;
		}

		// Every instance method of that name, the most-derived declaration first (private ones included).
		static MethodInfo[] Candidates(Type type, string name)
		{
			if (candidates.TryGetValue((type, name), out MethodInfo[] ms)) return ms;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
			return candidates[(type, name)] = list.ToArray();
		}

		// As Unity: with an argument, the first one-parameter method that takes it, else the first parameterless one.
		internal static MethodInfo Pick(Type type, string name, bool hasArg, object arg)
		{
			MethodInfo[] ms = Candidates(type, name);
			if (hasArg)
				foreach (MethodInfo m in ms) {
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && Accepts(ps[0].ParameterType, arg)) return m;
				}
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		static bool Accepts(Type p, object arg) =>
			arg == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(arg);

		// Calls m, logging (not throwing) whatever it throws. Returns its result.
		internal static object Call(MethodInfo m, object target, object arg)
		{
			try {
				return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return null;
		}

		static bool SendTo(GameObject go, string name, bool hasArg, object arg)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Pick(c.GetType(), name, hasArg, arg);
				if (m == null) continue;
				found = true;
				if (Call(m, c, arg) is IEnumerator routine) Coroutines.Start((MonoBehaviour)c, routine, null);
			}
			return found;
		}

		// Messages reach only active objects (as Unity); a receiver returning IEnumerator runs as a coroutine.
		internal static void Send(GameObject go, string name, bool hasArg, object arg, SendMessageOptions options)
		{
			bool found = go.activeInHierarchy && SendTo(go, name, hasArg, arg);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string name, bool hasArg, object arg, SendMessageOptions options)
		{
			bool found = false;
			foreach (GameObject g in new List<GameObject>(go.tr.Subtree()))
				if (g.activeInHierarchy && !g.destroyed) found |= SendTo(g, name, hasArg, arg);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		// A message to every active object, as the player sends OnApplicationPause / OnApplicationQuit.
		internal static void SendToAll(string name, bool hasArg, object arg)
		{
			foreach (GameObject go in Host.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy) SendTo(go, name, hasArg, arg);
		}
	}
}
