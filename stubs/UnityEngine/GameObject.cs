// Stand-in for UnityEngine: GameObject (components, tags, layers, active state, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool activeSelfField = true, dontDestroyOnLoad;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform { go = this };
			components.Add(tr);
			Host.Register(this);
		}
		// Copy for Instantiate: the caller adds components and registers it.
		internal GameObject(GameObject src)
		{
			name = src.name;
			tag = src.tag;
			layer = src.layer;
			activeSelfField = src.activeSelfField;
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		/// <summary>
		/// This stub accepts any string as a tag, unlike Unity, which throws when the tag is not
		/// defined in the project; Component.tag forwards here.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// This stub checks no range, while Unity refuses a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy {
			get {
				for (Transform t = tr; t != null; t = t.parentField) if (!t.go.activeSelfField) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfField != value) Host.ChangeActive(this, () => activeSelfField = value);
		}

		public void SetActiveRecursively(bool state)
		{
			Host.ChangeActive(this, () => { foreach (GameObject go in tr.Subtree()) go.activeSelfField = state; });
		}

		// Active objects only; "A/B" matches an object B whose parent is A (a leading "/" anchors at a root).
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = (rooted ? name.Substring(1) : name).Split('/');
			string last = parts[parts.Length - 1];
			foreach (GameObject go in Host.objects) {
				if (go.name != last || !go.activeInHierarchy) continue;
				Transform t = go.tr.parentField;
				int i = parts.Length - 2;
				for (; i >= 0 && t != null && t.go.name == parts[i]; i--) t = t.parentField;
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined simply finds nothing here, in this method and the next, unlike
		/// Unity, which throws for it.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Host.objects) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (GameObject go in Host.objects) if (go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			var found = new List<T>();
			foreach (Component c in components) if (c is T t) found.Add(t);
			return found.ToArray();
		}

		// Depth first, self included, active objects only (as Unity 4).
		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (GameObject go in tr.Subtree()) {
				if (!go.activeInHierarchy) continue;
				T c = go.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var found = new List<T>();
			foreach (GameObject go in tr.Subtree())
				if (includeInactive || go.activeInHierarchy)
					foreach (Component c in go.components) if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type) || typeof(Transform).IsAssignableFrom(type)) {
				Debug.LogError("AddComponent: cannot add a component of type " + type.Name + " to " + name);
				return null;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour b) {
				Host.behaviours.Add(b);
				if (activeInHierarchy) Host.Activate(b);
			}
			return c;
		}

		public void SendMessage(string methodName) => Messages.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, false, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, true, value, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => Messages.Broadcast(this, methodName, false, null, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => Messages.Broadcast(this, methodName, true, parameter, options);

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
	}
}
