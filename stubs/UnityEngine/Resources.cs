// Stand-in for UnityEngine: Resources, AssetBundle, TextAsset - blank placeholder assets named after their path.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(string name, byte[] bytes) { this.name = name; this.bytes = bytes; }
		public byte[] bytes { get; }
		public string text => Encoding.UTF8.GetString(bytes);
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// The same path and type give the same asset, as Unity.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			if (loaded.TryGetValue(key, out Object o) && o != null) return o;
			o = Placeholder(systemTypeInstance, path.Substring(path.LastIndexOf('/') + 1));
			if (o != null) loaded[key] = o;
			return o;
		}
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		// A folder holds one blank asset here, named after the folder.
		public static T[] LoadAll<T>(string path) where T : Object => new[] { Load<T>(path) };
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

		internal static Object Placeholder(Type type, string name)
		{
			Object o;
			if (type == typeof(Sprite)) o = new Sprite();
			else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(100, 100);
			else if (type == typeof(AudioClip)) o = new AudioClip(name, 1);
			else if (type == typeof(TextAsset)) o = new TextAsset(name, new byte[0]);
			else return null;
			o.name = name;
			return o;
		}
	}

	// A downloaded bundle: its bytes are "UnityPlaceholderBundle <Sprite|GameObject[+Script...]> <name>" (a prefab's
	// scripts by class name); anything else holds a blank Sprite.
	public sealed class AssetBundle : Object
	{
		readonly string kind, assetName;
		readonly string[] scripts;
		Object main;

		internal AssetBundle(byte[] data)
		{
			string[] p = data == null ? new string[0] : Encoding.UTF8.GetString(data).Trim().Split(new[] { ' ' }, 3);
			string[] k = p.Length == 3 ? p[1].Split('+') : new string[1];
			bool ok = p.Length == 3 && p[0] == "UnityPlaceholderBundle" && (k[0] == "Sprite" || k[0] == "GameObject");
			kind = ok ? k[0] : "Sprite";
			scripts = ok ? k : new string[1];
			assetName = ok ? p[2] : "";
			name = assetName;
		}

		public Object mainAsset => main != null ? main : main = kind == "GameObject" ? Prefab(assetName, scripts) : Resources.Placeholder(typeof(Sprite), assetName);

		// A prefab asset: an active object outside the scene (not found, drawn or hit) holding what the code reads
		// on the game's bundled prefabs, a SpriteRenderer, an Animator and the listed scripts. Instantiate puts copies in the scene.
		static GameObject Prefab(string name, string[] scripts)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
			go.AddComponent<Animator>();
			for (int i = 1; i < scripts.Length; i++)
				foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					if (a.GetType(scripts[i]) is Type t && typeof(MonoBehaviour).IsAssignableFrom(t)) { go.AddComponent(t); break; }
			return Host.Prefab(go);
		}

		// true also destroys what was taken out of the bundle.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && main != null) DestroyImmediate(main);
			main = null;
		}
	}
}
