// Part of the stand-in for the Unity engine: position, rotation and scale of a game object, and the
// parent/child hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) => rotation * Vector3.Scale(lossyScale, p) + position;
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
				localRotation = m_LocalRotation * q;
			else
				rotation = q * rotation;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
		public void Rotate(Vector3 axis, float angle) => localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount => m_Children.Count;

		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == m_Parent || newParent == this)
				return;
			for (Transform t = newParent; t != null; t = t.m_Parent)
				if (t == this)
					return;
			GameObject go = gameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null)
			{
				newParent.m_Children.Add(this);
				go.m_IsAsset = newParent.gameObject.m_IsAsset;
			}
			else if (!go.m_IsAsset)
				go.m_Scene = SceneManagement.SceneManager.GetActiveScene().name;
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
				localScale = new Vector3(ps.x == 0f ? scale.x : scale.x / ps.x, ps.y == 0f ? scale.y : scale.y / ps.y, ps.z == 0f ? scale.z : scale.z / ps.z);
			}
			if (wasActive != go.activeInHierarchy)
				Engine.ActiveChanged(go, !wasActive);
		}

		// hierarchy link made while an object is built (clone, wiring): no messages, no placement
		internal void AttachChildRaw(Transform child)
		{
			child.m_Parent = this;
			m_Children.Add(child);
		}
		internal void DetachRaw()
		{
			m_Parent?.m_Children.Remove(this);
			m_Parent = null;
		}

		public Transform GetChild(int index) => m_Children[index];
		/// <summary>
		/// A root object always gives 0 here and SetSiblingIndex leaves roots as they are, unlike
		/// Unity, where roots have an index and an order among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() => m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null)
				return;
			List<Transform> siblings = m_Parent.m_Children;
			siblings.Remove(this);
			siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children)
					if (c.name == part) { next = c; break; }
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		/// <summary>
		/// Enumerates a copy of the child list taken at the call, so children added, removed or
		/// reordered during the loop do not change what it yields, unlike Unity's enumerator, which
		/// reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
	}

	public enum Space
	{
		World,
		Self
	}
}
