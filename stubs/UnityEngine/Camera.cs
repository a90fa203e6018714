// Stand-in for UnityEngine: Camera (orthographic model over the Screen), Screen, SleepTimeout, SystemInfo, Handheld, GUI.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		// Every camera of the game is orthographic; the screen maths below are the orthographic ones.
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5;
		public float aspect => Screen.width / (float)Screen.height;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in Host.AllObjects()) {
					if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Transform t = transform;
			float x = (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, y = (p.y / Screen.height - 0.5f) * 2 * orthographicSize;
			return t.position + t.rotation * new Vector3(x, y, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 l = Quaternion.Inverse(t.rotation) * (p - t.position);
			return new Vector3((l.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, (l.y / (2 * orthographicSize) + 0.5f) * Screen.height, l.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

		// From the near plane, along the camera's forward axis.
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * Vector3.forward);
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string operatingSystem => "Android OS 4.4.2 / API-19";
	}

	public static class Handheld
	{
		public static int vibrateCount;
		public static void Vibrate() => vibrateCount++;
	}

	// Immediate-mode debug GUI: nothing is drawn, so no button is ever pressed and sliders keep their value.
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) => false;
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
	}
}
