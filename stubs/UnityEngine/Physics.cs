// Stand-in for UnityEngine: a plain physics (Collider, BoxCollider, CapsuleCollider, Rigidbody, ForceMode, Physics, RaycastHit): velocity, trigger overlaps, raycasts against collider bounds.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal abstract Vector3 LocalCenter { get; }
		internal abstract Vector3 LocalSize { get; }

		// World-space box: the local box scaled by the scales up the hierarchy, its centre placed by the transform,
		// rotation approximated by the axis-aligned box around the rotated box.
		public Bounds bounds {
			get {
				Transform t = transform;
				Vector3 s = Vector3.one;
				for (Transform p = t; p != null; p = p.parent) s = Vector3.Scale(s, p.localScale);
				Quaternion r = t.rotation;
				Vector3 e = Vector3.Scale(s, LocalSize) * 0.5f, ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
				e = new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z));
				Vector3 ext = new Vector3(
					Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
					Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
					Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
				return new Bounds(t.position + r * Vector3.Scale(s, LocalCenter), ext * 2);
			}
		}

		// The Rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform p = transform; p != null; p = p.parent) {
					Rigidbody rb = p.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => size;
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2;
		public int direction { get; set; } = 1; // 0 = X, 1 = Y, 2 = Z
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize {
			get {
				Vector3 s = Vector3.one * (2 * radius);
				s[direction] = Math.Max(height, 2 * radius);
				return s;
			}
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public sealed class Rigidbody : Component
	{
		Vector3 pending; // Force/Acceleration, applied over the next step
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode) {
			case ForceMode.Impulse: velocity += force * (1 / mass); break;
			case ForceMode.VelocityChange: velocity += force; break;
			case ForceMode.Force: pending += force * (1 / mass); break;
			default: pending += force; break;
			}
		}

		internal void Step(float dt)
		{
			if (isKinematic) { pending = Vector3.zero; return; }
			velocity += pending * dt;
			pending = Vector3.zero;
			transform.position += velocity * dt;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2); // all but "Ignore Raycast"
		static HashSet<Pair> touching = new HashSet<Pair>();

		struct Pair : IEquatable<Pair>
		{
			public Collider a, b;
			public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b);
			public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b);
		}

		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Host.AllObjects())
				if (go.activeInHierarchy)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.enabled) list.Add(c);
			return list;
		}

		// One step: non-kinematic bodies move by their velocity, then trigger overlaps send OnTriggerEnter (first
		// step of an overlap) or OnTriggerStay (later steps) to both sides, where one side is a trigger and one has a body.
		// No step while time stands still (timeScale 0), as Unity's fixed steps.
		internal static void Simulate(float dt)
		{
			if (dt <= 0) return;
			foreach (GameObject go in Host.AllObjects())
				if (go.activeInHierarchy) {
					Rigidbody rb = go.GetComponent<Rigidbody>();
					if (rb != null) rb.Step(dt);
				}
			List<Collider> cols = Colliders();
			var boxes = new Bounds[cols.Count];
			var bodies = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++) { boxes[i] = cols[i].bounds; bodies[i] = cols[i].attachedRigidbody; }
			var now = new HashSet<Pair>();
			var events = new List<KeyValuePair<Pair, bool>>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					if (!a.isTrigger && !b.isTrigger || bodies[i] == null && bodies[j] == null) continue;
					if (a.gameObject == b.gameObject || bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
					if (!boxes[i].Intersects(boxes[j])) continue;
					var p = new Pair { a = a, b = b };
					bool stay = touching.Contains(p) || touching.Contains(new Pair { a = b, b = a });
					now.Add(p);
					events.Add(new KeyValuePair<Pair, bool>(p, stay));
				}
			touching = now;
			foreach (var e in events) {
				string msg = e.Value ? "OnTriggerStay" : "OnTriggerEnter";
				Send(e.Key.a, msg, e.Key.b);
				Send(e.Key.b, msg, e.Key.a);
			}
		}

		// To the collider's object and, when the body sits on another object, to the body's object too (as Unity).
		static void Send(Collider to, string msg, Collider other)
		{
			if (to == null || other == null) return;
			to.gameObject.SendMessage(msg, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != to.gameObject && to != null && other != null)
				rb.gameObject.SendMessage(msg, other, SendMessageOptions.DontRequireReceiver);
		}

		// Nearest collider (triggers included) whose box the ray enters within maxDistance; a ray starting inside a
		// box does not hit it (as Unity).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > maxDistance) continue;
				if (found && d >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				found = true;
			}
			return found;
		}
	}
}
