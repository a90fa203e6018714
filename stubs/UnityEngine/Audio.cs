// Stand-in for UnityEngine: Animator, RuntimeAnimatorController, UnityEngine.Animation, AudioSource, AudioClip as state holders (nothing is animated or heard).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }

	public sealed class Animator : Behaviour
	{
		// Parameters per animator instance (a copy made by Instantiate starts from defaults, as in Unity).
		static readonly ConditionalWeakTable<Animator, Dictionary<string, int>> values = new ConditionalWeakTable<Animator, Dictionary<string, int>>();
		Dictionary<string, int> Values => values.GetOrCreateValue(this);
		internal string playing;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1;
		public void SetBool(string name, bool value) => Values[name] = value ? 1 : 0;
		public bool GetBool(string name) => Values.TryGetValue(name, out int v) && v != 0;
		public void SetInteger(string name, int value) => Values[name] = value;
		// No state machine consumes a trigger here, so it stays set (read back with GetBool).
		public void SetTrigger(string name) => Values[name] = 1;
		public void Play(string stateName) => playing = stateName;
	}

	public sealed class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; }
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip _clip;
		bool started;
		float startTime;

		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		// Changing the clip stops what was playing, as in Unity.
		public AudioClip clip { get => _clip; set { _clip = value; started = false; } }
		// Playing from Play() until the clip's length has passed in scaled time, or until Stop() when looping.
		public bool isPlaying => started && _clip != null && (loop || Time.time - startTime < _clip.length);
		public void Play() { started = _clip != null; startTime = Time.time; }
		public void Stop() => started = false;
	}
}
