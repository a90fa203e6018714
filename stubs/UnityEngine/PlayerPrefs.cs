// Stand-in for UnityEngine: PlayerPrefs, kept in <persistentDataPath>/playerprefs.txt, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object gate = new object();
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		// One line a key: type letter (i/f/s), key and value, tab-separated, with \\ \t \n \r escaped.
		static Dictionary<string, object> Prefs()
		{
			string file = File();
			if (prefs != null && file == loadedFrom) return prefs;
			prefs = new Dictionary<string, object>();
			loadedFrom = file;
			// When Application.persistentDataPath is empty, nothing is read or written, so values
			// live only in memory for the run, unlike Unity, which persists them.
			if (file == null || !System.IO.File.Exists(file)) return prefs;
			foreach (string line in System.IO.File.ReadAllLines(file, Encoding.UTF8)) {
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				prefs[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
			return prefs;
		}

		static string File() => string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static void Write()
		{
			if (loadedFrom == null) return;
			var sb = new StringBuilder();
			foreach (var kv in prefs) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			string tmp = loadedFrom + ".tmp";
			System.IO.File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			if (System.IO.File.Exists(loadedFrom)) System.IO.File.Replace(tmp, loadedFrom, null);
			else System.IO.File.Move(tmp, loadedFrom);
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value) { lock (gate) { Prefs()[key] = value; Write(); } }
		static T Get<T>(string key, T defaultValue) { lock (gate) return Prefs().TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void DeleteKey(string key) { lock (gate) if (Prefs().Remove(key)) Write(); }
		public static void DeleteAll() { lock (gate) { Prefs().Clear(); Write(); } }
		public static void Save() { lock (gate) { Prefs(); Write(); } }
	}
}
