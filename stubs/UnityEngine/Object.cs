// Stand-in for UnityEngine: Object (fake-null equality, Instantiate with inner references re-pointed, deferred Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public string name {
			get { return this is Component c ? c.gameObject.name : _name; }
			set { if (this is Component c) c.gameObject.name = value; else _name = value; }
		}

		/// <summary>
		/// Built on the runtime's identity hash, which two live objects can share, whereas Unity's
		/// instance IDs are unique among loaded objects.
		/// </summary>
		public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o == null ? IsNull(this) : o is Object other && this == other;
		public override int GetHashCode() => GetInstanceID();
		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Host.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj)) Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Unity warns when the object is not a root, but this stub flags any object silently,
			// and the scene load reads the flag only on roots.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.objects) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Host.objects) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			return src == null ? CloneAsset(original) : Clone(original, src, src.transform.position, src.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			return src == null ? CloneAsset(original) : Clone(original, src, position, rotation);
		}

		static Object CloneAsset(Object original)
		{
			// This is a shallow copy, so reference fields stay shared with the original, whereas
			// Unity's Instantiate gives an asset copy its own serialized data.
			Object copy = (Object)original.MemberwiseClone();
			copy._name = original._name + "(Clone)";
			return copy;
		}

		// Copies the whole tree of src (as a new root), then points every field that referred to an object inside the
		// original tree at its copy; arrays and lists are copied (as Unity's serializer gives each copy its own).
		static Object Clone(Object original, GameObject src, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>(RefEq.Instance);
			var gos = new List<GameObject>();
			GameObject root = CloneTree(src, null, map, gos);
			foreach (GameObject go in gos)
				foreach (Component c in go.components) Repoint(c, map);
			root.name = src.name + "(Clone)";
			Transform t = root.transform;
			t.localPosition = position;
			t.localRotation = rotation;
			foreach (GameObject go in gos) Host.Register(go);
			Host.ActivateTree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> gos)
		{
			var go = new GameObject(src);
			map[src] = go;
			gos.Add(go);
			foreach (Component c in src.components) {
				// This also copies private and non-serialized fields, which Unity's Instantiate
				// does not copy, and nested objects other than one-dimensional arrays and List<T>
				// stay shared with the original.
				var copy = (Component)c.MemberwiseClone();
				copy.ResetForClone(go);
				map[c] = copy;
				go.components.Add(copy);
				if (copy is Transform tr) { go.tr = tr; tr.parentField = parent; }
			}
			foreach (Transform child in src.transform.children)
				go.tr.children.Add(CloneTree(child.gameObject, go.tr, map, gos).tr);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] RefFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsValueType && f.FieldType != typeof(string) && !f.IsInitOnly && f.DeclaringType != typeof(Transform) && f.DeclaringType != typeof(Component))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static void Repoint(Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in RefFields(c.GetType())) {
				object v = f.GetValue(c);
				if (v is Object o) {
					if (map.TryGetValue(o, out Object m)) f.SetValue(c, m);
				} else if (v is Array arr && arr.Rank == 1) {
					var copy = (Array)arr.Clone();
					if (!copy.GetType().GetElementType().IsValueType)
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
					f.SetValue(c, copy);
				} else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
					var copy = (IList)Activator.CreateInstance(v.GetType(), v);
					for (int i = 0; i < copy.Count; i++)
						if (copy[i] is Object e && map.TryGetValue(e, out Object m)) copy[i] = m;
					f.SetValue(c, copy);
				}
			}
		}

		internal sealed class RefEq : IEqualityComparer<Object>
		{
			public static readonly RefEq Instance = new RefEq();
			public bool Equals(Object a, Object b) => ReferenceEquals(a, b);
			public int GetHashCode(Object o) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
		}
	}
}
