// Stand-in for UnityEngine: Transform (parent/child tree with full position/rotation/scale maths).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal List<Transform> children = new List<Transform>();
		Vector3 _localPosition, _localScale = Vector3.one;
		Quaternion _localRotation = Quaternion.identity;

		internal Transform() { }

		internal override void ResetForClone(GameObject owner) { base.ResetForClone(owner); children = new List<Transform>(); }

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }

		public Vector3 position {
			get => parentField == null ? _localPosition : parentField.TransformPoint(_localPosition);
			set => _localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => parentField == null ? _localRotation : parentField.rotation * _localRotation;
			set => _localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// The scale is a component-wise product up the parent chain that ignores rotations;
		/// Unity's lossyScale also reflects the skew from a rotated parent with non-uniform scale,
		/// so the two differ in that case.
		/// </summary>
		public Vector3 lossyScale => parentField == null ? _localScale : Vector3.Scale(parentField.lossyScale, _localScale);

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return parentField == null ? v : parentField.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentField == null ? p : parentField.InverseTransformPoint(p);
			return Vector3.Scale(Quaternion.Inverse(_localRotation) * (v - _localPosition), Inv(_localScale));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		static Vector3 Inv(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

		// Setting the parent keeps the world pose (as Unity).
		public Transform parent {
			get => parentField;
			set {
				if (value == parentField) return;
				for (Transform t = value; t != null; t = t.parentField)
					if (t == this) { Debug.LogError("Cannot make " + name + " a child of its own descendant"); return; }
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				Host.ChangeActive(go, () => {
					parentField?.RemoveChild(this);
					parentField = value;
					value?.children.Add(this);
				});
				position = pos;
				rotation = rot;
				_localScale = value == null ? scale : Vector3.Scale(scale, Inv(value.lossyScale));
			}
		}

		internal void RemoveChild(Transform child)
		{
			int i = children.FindIndex(c => ReferenceEquals(c, child));
			if (i >= 0) children.RemoveAt(i);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }

		// Direct children (inactive included); "A/B" walks down.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				if (part.Length == 0) continue;
				t = t.children.Find(c => c.go.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);
		public void Translate(Vector3 translation, Space relativeTo) =>
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
		public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

		public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles, Space.Self);
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) _localRotation = _localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}

		// Index-based, against the live child list (as Unity: children removed meanwhile shift the rest).
		public IEnumerator GetEnumerator() => new Enumerator(this);
		sealed class Enumerator : IEnumerator
		{
			readonly Transform t;
			int i = -1;
			public Enumerator(Transform t) { this.t = t; }
			public object Current => t.GetChild(i);
			public bool MoveNext() => ++i < t.childCount;
			public void Reset() { i = -1; }
		}

		// This object and every descendant, parents first.
		internal IEnumerable<GameObject> Subtree()
		{
			yield return go;
			for (int i = 0; i < children.Count; i++)
				foreach (GameObject g in children[i].Subtree()) yield return g;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
