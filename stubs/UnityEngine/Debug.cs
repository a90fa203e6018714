// Stand-in for UnityEngine: Debug (thread-safe log to standard output), Space and the ContextMenu attribute.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object gate = new object();

		/// <summary>
		/// This is fixed to true in this stub, while in Unity it is false in a non-development
		/// player build.
		/// </summary>
		public static bool isDebugBuild => true;

		static void Write(string prefix, object message)
		{
			string text = prefix + (message == null ? "Null" : message.ToString());
			lock (gate) Console.Out.WriteLine(text);
		}

		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("WARNING: ", message);
		public static void LogError(object message) => Write("ERROR: ", message);
		public static void LogException(Exception exception) => Write("ERROR: ", exception);
	}

	public enum Space { World = 0, Self = 1 }

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;
		public ContextMenu(string itemName) { menuItem = itemName; }
	}
}
