// Stands in for the iTween tweening plug-in (the project's copy, which adds the ease type easeInPower).
using System;
using System.Collections;
using UnityEngine;

// A running tween is an iTween component on its GameObject, advanced by its own Update and destroyed when done.
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear, spring, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInExpo, easeOutExpo, easeInOutExpo, easeInBack, easeOutBack,
		easeOutElastic, easeInOutElastic, easeInPower
	}

	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, MoveBy, Scale, Rotate, RotateBy, Color, Value, ShakePosition, ShakeScale }

	Kind kind;
	Hashtable args;
	bool child, local, realTime, begun, stopped, reverse, fixedEnd;
	float time = 1, delay, wait, elapsed, lastP;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loopType;
	Vector3 a, b;
	Vector3[] path;
	Color ca, cb;
	int valueType; // ValueTo: 0 float (a.x/b.x), 1 Vector3 (a/b), 2 Color (ca/cb)
	Renderer rend;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy, false); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy, false); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakePosition, false); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }
	public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeScale, false); }
	public static void ColorTo(GameObject target, Hashtable args) { ColorTo(target, args, false); }
	public static void FadeTo(GameObject target, Hashtable args) { ColorTo(target, args, false); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void FadeFrom(GameObject target, float alpha, float time) { FadeFrom(target, Hash("alpha", alpha, "time", time)); }
	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }

	// *From: the given state is applied at once, then the object tweens back to where it was.
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args, Kind.Move, false);
		t.b = t.Position();
		t.SetPosition(t.Target(t.b, "position"));
		t.fixedEnd = true;
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args, Kind.Scale, false);
		t.b = target.transform.localScale;
		target.transform.localScale = t.Target(t.b, "scale");
		t.fixedEnd = true;
	}

	public static void FadeFrom(GameObject target, Hashtable args) { FadeFrom(target, args, false); }

	static void FadeFrom(GameObject target, Hashtable args, bool child)
	{
		iTween t = Launch(target, args, Kind.Color, child);
		t.rend = target.GetComponent<Renderer>();
		if (t.rend != null)
		{
			t.cb = t.rend.material.color;
			t.rend.material.color = TargetColor(t.args, t.cb);
		}
		t.fixedEnd = true;
		for (int i = 0; i < target.transform.childCount; i++) FadeFrom(target.transform.GetChild(i).gameObject, args, true);
	}

	// Colour tweens act on renderer.material.color of the object and, without callbacks, of each descendant.
	static void ColorTo(GameObject target, Hashtable args, bool child)
	{
		Launch(target, args, Kind.Color, child);
		for (int i = 0; i < target.transform.childCount; i++) ColorTo(target.transform.GetChild(i).gameObject, args, true);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args, Kind.Value, false);
		object from = t.args["from"], to = t.args["to"];
		if (from is Vector3) { t.valueType = 1; t.a = (Vector3)from; t.b = (Vector3)to; }
		else if (from is Color) { t.valueType = 2; t.ca = (Color)from; t.cb = (Color)to; }
		else { t.a.x = F(from); t.b.x = F(to); }
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			t.stopped = true;
			Destroy(t);
		}
	}

	// *Update: one step per call (made from an Update), covering the rest of the way at one full move per "time".
	public static void MoveUpdate(GameObject target, Vector3 position, float time) { MoveUpdate(target, Hash("position", position, "time", time)); }

	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		args = Lower(args);
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Transform tr = target.transform;
		Vector3 cur = local ? tr.localPosition : tr.position;
		cur = Vector3.LerpUnclamped(cur, Target(args, local, cur, "position"), Step(args));
		if (local) tr.localPosition = cur; else tr.position = cur;
	}

	public static void ScaleUpdate(GameObject target, Hashtable args)
	{
		args = Lower(args);
		Vector3 cur = target.transform.localScale;
		target.transform.localScale = Vector3.LerpUnclamped(cur, Target(args, false, cur, "scale"), Step(args));
	}

	public static void FadeUpdate(GameObject target, float alpha, float time) { FadeUpdate(target, Hash("alpha", alpha, "time", time)); }

	public static void FadeUpdate(GameObject target, Hashtable args)
	{
		args = Lower(args);
		Renderer r = target.GetComponent<Renderer>();
		if (r != null) r.material.color = Lerp(r.material.color, TargetColor(args, r.material.color), Step(args));
		for (int i = 0; i < target.transform.childCount; i++) FadeUpdate(target.transform.GetChild(i).gameObject, args);
	}

	// Catmull-Rom curve through the points; percent 0..1 spread evenly over the sections.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int n = path.Length;
		Vector3[] p = new Vector3[n + 2];
		Array.Copy(path, 0, p, 1, n);
		bool closed = path[0] == path[n - 1];
		p[0] = closed ? path[n - 2] : path[0] + (path[0] - path[1]);
		p[n + 1] = closed ? path[1] : path[n - 1] + (path[n - 1] - path[n - 2]);
		int sections = n - 1;
		int i = Math.Max(0, Math.Min((int)Math.Floor(percent * sections), sections - 1));
		float u = percent * sections - i;
		Vector3 p0 = p[i], p1 = p[i + 1], p2 = p[i + 2], p3 = p[i + 3];
		return ((p1 * 2f) + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (u * u) + (p1 * 3f - p0 - p2 * 3f + p3) * (u * u * u)) * 0.5f;
	}

	static float F(object o) { return Convert.ToSingle(o); }

	static T Parse<T>(object o) { return o is string ? (T)Enum.Parse(typeof(T), (string)o) : (T)o; }

	static Hashtable Lower(Hashtable source)
	{
		Hashtable h = new Hashtable();
		foreach (DictionaryEntry e in source) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
		return h;
	}

	static iTween Launch(GameObject target, Hashtable args, Kind kind, bool child)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.child = child;
		t.Read(args);
		return t;
	}

	void Read(Hashtable source)
	{
		args = Lower(source);
		if (args.Contains("time")) time = F(args["time"]);
		if (args.Contains("delay")) wait = delay = F(args["delay"]);
		if (args.Contains("easetype")) ease = Parse<EaseType>(args["easetype"]);
		if (args.Contains("looptype")) loopType = Parse<LoopType>(args["looptype"]);
		local = args.Contains("islocal") && (bool)args["islocal"];
		realTime = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
	}

	static float Step(Hashtable args)
	{
		float time = args.Contains("time") ? F(args["time"]) : 1;
		return time > 0 ? Mathf.Clamp01(Time.deltaTime / time) : 1;
	}

	Vector3 Position() { return local ? transform.localPosition : transform.position; }

	void SetPosition(Vector3 v) { if (local) transform.localPosition = v; else transform.position = v; }

	Vector3 Euler() { return local ? transform.localRotation.eulerAngles : transform.rotation.eulerAngles; }

	void SetEuler(Vector3 v) { if (local) transform.localRotation = Quaternion.Euler(v); else transform.rotation = Quaternion.Euler(v); }

	// The value of key (Vector3, Transform, or a number meaning a uniform scale), then the x/y/z keys.
	static Vector3 Target(Hashtable args, bool local, Vector3 v, string key)
	{
		object o = args[key];
		Transform tr = o as Transform;
		if (tr != null) v = key == "scale" ? tr.localScale : key == "rotation" ? tr.eulerAngles : local ? tr.localPosition : tr.position;
		else if (o is Vector3) v = (Vector3)o;
		else if (o != null) v = Vector3.one * F(o);
		if (args.Contains("x")) v.x = F(args["x"]);
		if (args.Contains("y")) v.y = F(args["y"]);
		if (args.Contains("z")) v.z = F(args["z"]);
		return v;
	}

	Vector3 Target(Vector3 v, string key) { return Target(args, local, v, key); }

	Vector3 Amount() { return Target(Vector3.zero, "amount"); }

	static Color TargetColor(Hashtable args, Color c)
	{
		if (args.Contains("color")) c = (Color)args["color"];
		if (args.Contains("r")) c.r = F(args["r"]);
		if (args.Contains("g")) c.g = F(args["g"]);
		if (args.Contains("b")) c.b = F(args["b"]);
		if (args.Contains("a")) c.a = F(args["a"]);
		if (args.Contains("alpha")) c.a = F(args["alpha"]);
		return c;
	}

	static Color Lerp(Color x, Color y, float p)
	{
		return new Color(x.r + (y.r - x.r) * p, x.g + (y.g - x.g) * p, x.b + (y.b - x.b) * p, x.a + (y.a - x.a) * p);
	}

	static float Angle(float from, float to) { return from + (((to - from) % 360 + 540) % 360 - 180); }

	void Update()
	{
		if (stopped) return;
		float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (wait > 0)
		{
			wait -= dt;
			return;
		}
		if (!begun) Begin();
		elapsed += dt;
		float raw = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		object value = Apply(reverse ? 1 - raw : raw);
		Callback("onupdate", value);
		if (raw < 1) return;
		Callback("oncomplete", null);
		if (loopType == LoopType.none)
		{
			stopped = true;
			Destroy(this);
			return;
		}
		elapsed = 0;
		wait = delay;
		if (loopType == LoopType.pingPong) reverse = !reverse;
	}

	void Begin()
	{
		begun = true;
		// A new tween of a kind replaces the one of that kind already running on the object.
		if (kind != Kind.Value)
			foreach (iTween t in GetComponents<iTween>())
				if (t != this && t.kind == kind && t.begun && !t.stopped) { t.stopped = true; Destroy(t); }
		switch (kind)
		{
			case Kind.Move:
				a = Position();
				if (args["path"] != null)
				{
					IList points = (IList)args["path"];
					path = new Vector3[points.Count + 1];
					path[0] = a;
					for (int i = 0; i < points.Count; i++) path[i + 1] = points[i] is Transform ? ((Transform)points[i]).position : (Vector3)points[i];
				}
				else if (!fixedEnd) b = Target(a, "position");
				if (args.Contains("speed") && !args.Contains("time")) time = Vector3.Distance(a, path != null ? path[path.Length - 1] : b) / F(args["speed"]);
				break;
			case Kind.Scale:
				a = transform.localScale;
				if (!fixedEnd) b = Target(a, "scale");
				break;
			case Kind.Rotate:
				a = Euler();
				b = Target(a, "rotation");
				b = new Vector3(Angle(a.x, b.x), Angle(a.y, b.y), Angle(a.z, b.z));
				break;
			case Kind.RotateBy:
				b = Amount() * 360;
				break;
			case Kind.MoveBy:
				b = Amount();
				break;
			case Kind.Color:
				rend = GetComponent<Renderer>();
				ca = rend != null ? rend.material.color : Color.white;
				if (!fixedEnd) cb = TargetColor(args, ca);
				break;
			case Kind.ShakePosition:
				a = Position();
				b = Amount();
				break;
			case Kind.ShakeScale:
				a = transform.localScale;
				b = Amount();
				break;
		}
		Callback("onstart", null);
	}

	object Apply(float raw)
	{
		float p = Ease(ease, raw);
		switch (kind)
		{
			case Kind.Move: SetPosition(path != null ? PointOnPath(path, p) : Vector3.LerpUnclamped(a, b, p)); break;
			case Kind.Scale: transform.localScale = Vector3.LerpUnclamped(a, b, p); break;
			case Kind.Rotate: SetEuler(Vector3.LerpUnclamped(a, b, p)); break;
			case Kind.MoveBy: transform.Translate(b * (p - lastP)); lastP = p; break;
			case Kind.RotateBy: transform.Rotate(b * (p - lastP)); lastP = p; break;
			case Kind.Color: if (rend != null) rend.material.color = Lerp(ca, cb, p); break;
			case Kind.ShakePosition: SetPosition(raw < 1 ? a + Shake(b, raw) : a); break;
			case Kind.ShakeScale: transform.localScale = raw < 1 ? a + Shake(b, raw) : a; break;
			case Kind.Value:
				if (valueType == 1) return Vector3.LerpUnclamped(a, b, p);
				if (valueType == 2) return Lerp(ca, cb, p);
				return a.x + (b.x - a.x) * p;
		}
		return null;
	}

	// A random offset within +-amount that dies away over the tween.
	static Vector3 Shake(Vector3 amount, float raw)
	{
		float k = 1 - raw;
		return new Vector3(UnityEngine.Random.Range(-amount.x, amount.x) * k, UnityEngine.Random.Range(-amount.y, amount.y) * k, UnityEngine.Random.Range(-amount.z, amount.z) * k);
	}

	// Sends args[key] by name to args[key + "target"] (default: this object) with args[key + "params"] or value.
	void Callback(string key, object value)
	{
		string method = args[key] as string;
		if (method == null || child) return;
		GameObject target = args[key + "target"] as GameObject;
		if ((object)target == null) target = gameObject;
		if (args.Contains(key + "params")) value = args[key + "params"];
		if (value == null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	// Easing curves on 0..1 (Penner's equations; spring and easeInPower are this copy's own).
	static float Ease(EaseType e, float t)
	{
		const float s = 1.70158f, twoPi = 2 * Mathf.PI;
		float u = 1 - t;
		switch (e)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1 - u * u;
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * u * u;
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1 - u * u * u;
			case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * u * u * u;
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuart: return 1 - u * u * u * u;
			case EaseType.easeInPower: return t * t * t * t * t * t;
			case EaseType.easeInExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			case EaseType.easeInOutExpo:
				if (t <= 0 || t >= 1) return t;
				return t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : 1 - Mathf.Pow(2, 10 - 20 * t) / 2;
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeOutBack: return 1 + u * u * (s - (s + 1) * u);
			case EaseType.easeOutElastic:
				if (t <= 0 || t >= 1) return t;
				return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * twoPi / 0.3f) + 1;
			case EaseType.easeInOutElastic:
				if (t <= 0 || t >= 1) return t;
				float v = 2 * t - 1, w = Mathf.Sin((v - 0.1125f) * twoPi / 0.45f);
				return t < 0.5f ? -0.5f * Mathf.Pow(2, 10 * v) * w : 0.5f * Mathf.Pow(2, -10 * v) * w + 1;
			case EaseType.spring: return 1 - u * u * u * Mathf.Cos(t * 2.5f * Mathf.PI);
			default: return t;
		}
	}
}
