// Stand-in for UnityEngine: Component, Behaviour and MonoBehaviour (coroutines, Invoke, messages).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.tr;
		public string tag { get => go.tag; set => go.tag = value; }

		internal virtual void ResetForClone(GameObject owner) { go = owner; destroyed = false; }

		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
		public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>(false);

		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);

		public Renderer renderer => go.renderer;
		public Collider collider => go.collider;
		public Rigidbody rigidbody => go.rigidbody;
		public AudioSource audio => go.audio;
		public Animation animation => go.animation;
		public Camera camera => go.camera;
		public ParticleSystem particleSystem => go.particleSystem;
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				// Setting enabled to true calls OnEnable, but setting it to false calls no
				// OnDisable here, unlike Unity, which calls OnDisable when a behaviour on an
				// active object is disabled.
				if (value && this is MonoBehaviour b && b.awoken && !destroyed && go.activeInHierarchy) Host.Call(b, Messages.Of(b).OnEnable);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override void ResetForClone(GameObject owner) { base.ResetForClone(owner); awoken = started = false; }

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null, false);
		public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine(methodName, value, true);
		Coroutine StartCoroutine(string methodName, object value, bool hasArg)
		{
			var m = Messages.Pick(GetType(), methodName, hasArg, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try {
				routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			} catch (System.Reflection.TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) => Coroutines.Stop(this, methodName);

		public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time);
	}
}
