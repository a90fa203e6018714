// Stand-in for UnityEngine: Input (mouse and touches set by the host, as a finger would; a phone has no keys), Touch, TouchPhase, TouchScreenKeyboard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default)
		{
			this.fingerId = fingerId; this.position = position; this.phase = phase; this.deltaPosition = deltaPosition;
			deltaTime = 0; tapCount = 1;
		}
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Vector3 nextMouse, mouse;
		static bool nextPressed, pressed, wasPressed;
		static Touch[] nextTouches, current = new Touch[0];

		// Host side: the state from the next frame on.
		public static void SetMouse(Vector3 screenPos, bool down) { nextMouse = screenPos; nextPressed = down; }
		public static void SetTouches(params Touch[] touches) => nextTouches = (Touch[])touches.Clone();

		// Start of a frame: takes what the host set. Touches not set again since the last frame go on as a finger
		// held still: Began/Moved become Stationary, Ended/Canceled are lifted.
		internal static void BeginFrame()
		{
			wasPressed = pressed; pressed = nextPressed; mouse = nextMouse;
			if (nextTouches != null) { current = nextTouches; nextTouches = null; return; }
			var held = new List<Touch>();
			foreach (Touch t in current) {
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch h = t;
				h.phase = TouchPhase.Stationary; h.deltaPosition = Vector2.zero;
				held.Add(h);
			}
			current = held.ToArray();
		}

		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButton(int button) => button == 0 && pressed;
		public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !wasPressed;
		public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && wasPressed;

		public static Touch[] touches => (Touch[])current.Clone();
		public static int touchCount => current.Length;
		public static Touch GetTouch(int index) => current[index];

		// No keyboard: no key is held and the key axes rest at 0.
		public static bool GetKey(string name) => false;
		public static bool GetKeyDown(string name) => false;
		public static float GetAxis(string axisName) => 0;
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public sealed class TouchScreenKeyboard
	{
		// The keyboard on screen (the last one opened and not yet submitted), for the host.
		public static TouchScreenKeyboard Current { get; private set; }

		TouchScreenKeyboard(string text) { this.text = text; active = true; }
		public string text { get; set; }
		public bool done { get; private set; }
		public bool active { get; set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) => Current = new TouchScreenKeyboard(text);
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) => Current = new TouchScreenKeyboard(text);

		// Host side: the user typed text and pressed Done.
		public static void Submit(string text)
		{
			TouchScreenKeyboard k = Current;
			Current = null;
			k.text = text; k.done = true; k.active = false;
		}
	}
}
