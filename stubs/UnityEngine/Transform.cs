// Plain stand-in for Unity's Transform and RectTransform: a hierarchy of position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position {
			get { return ReferenceEquals(parentTransform, null) ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return ReferenceEquals(parentTransform, null) ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
			set { m_LocalRotation = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale {
			get { return ReferenceEquals(parentTransform, null) ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale); }
		}

		internal Vector3 TransformPoint(Vector3 p) {
			Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return ReferenceEquals(parentTransform, null) ? v : parentTransform.TransformPoint(v);
		}

		internal Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 v = ReferenceEquals(parentTransform, null) ? p : parentTransform.InverseTransformPoint(p);
			return Vector3.Unscale(Quaternion.Inverse(m_LocalRotation) * (v - m_LocalPosition), m_LocalScale);
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		public Transform root { get { return ReferenceEquals(parentTransform, null) ? this : parentTransform.root; } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays) {
			for (Transform t = parent; !ReferenceEquals(t, null); t = t.parentTransform)
				if (ReferenceEquals(t, this)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
			parentTransform = parent;
			if (!ReferenceEquals(parent, null)) parent.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				m_LocalScale = ReferenceEquals(parent, null) ? scale : Vector3.Unscale(scale, parent.lossyScale);
			}
			Engine.Activated(gameObject);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// A direct child by name, active or not.
		public Transform FindChild(string name) { return children.Find(c => c.name == name); }

		/// <summary>
		/// A root transform keeps its place here and GetSiblingIndex reports it as 0, whereas Unity
		/// orders root objects among the other roots of their scene.
		/// </summary>
		public void SetAsFirstSibling() {
			if (ReferenceEquals(parentTransform, null)) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(0, this);
		}

		public int GetSiblingIndex() { return ReferenceEquals(parentTransform, null) ? 0 : parentTransform.children.IndexOf(this); }

		public void Rotate(Vector3 axis, float angle) {
			m_LocalRotation = Quaternion.Normalized(m_LocalRotation * Quaternion.AngleAxis(angle, axis));
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = Quaternion.Normalized(q * rotation);
		}

		// Unity's old RotateAroundLocal: angle in radians, about a local axis.
		public void RotateAroundLocal(Vector3 axis, float angle) {
			m_LocalRotation = Quaternion.Normalized(m_LocalRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis));
		}
	}

	public class RectTransform : Transform
	{
		[field: SerializeField] public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}
}
