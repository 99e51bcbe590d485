// Stand-in for Unity's Transform and RectTransform: the parent/children tree and local/world placement through TRS matrices.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World, Self
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
		internal Quaternion m_LocalRotation = Quaternion.identity;

		public Vector3 localPosition
		{
			get
			{
				return m_LocalPosition;
			}
			set
			{
				m_LocalPosition = value;
			}
		}

		public Quaternion localRotation
		{
			get
			{
				return m_LocalRotation;
			}
			set
			{
				m_LocalRotation = value.normalized;
			}
		}

		public Vector3 localScale
		{
			get
			{
				return m_LocalScale;
			}
			set
			{
				m_LocalScale = value;
			}
		}

		public Vector3 localEulerAngles
		{
			get
			{
				return m_LocalRotation.eulerAngles;
			}
			set
			{
				localRotation = Quaternion.Euler(value);
			}
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				return m_Parent == null ? LocalMatrix : m_Parent.localToWorldMatrix * LocalMatrix;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				return localToWorldMatrix.inverse;
			}
		}

		Matrix4x4 LocalMatrix
		{
			get
			{
				return Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
			}
		}

		public Vector3 position
		{
			get
			{
				return m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition);
			}
			set
			{
				m_LocalPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value);
			}
		}

		public Quaternion rotation
		{
			get
			{
				return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			}
			set
			{
				localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
			}
		}

		public Vector3 eulerAngles
		{
			get
			{
				return rotation.eulerAngles;
			}
			set
			{
				rotation = Quaternion.Euler(value);
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				// Multiplies the scales axis by axis and ignores rotation; Unity derives
				// lossyScale from the full world matrix, so the two differ under a rotated parent
				// with non-uniform scale.
				return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
			}
		}

		public Vector3 right
		{
			get
			{
				return rotation * Vector3.right;
			}
			set
			{
				rotation = Quaternion.FromToRotation(Vector3.right, value);
			}
		}

		public Vector3 up
		{
			get
			{
				return rotation * Vector3.up;
			}
			set
			{
				rotation = Quaternion.FromToRotation(Vector3.up, value);
			}
		}

		public Vector3 forward
		{
			get
			{
				return rotation * Vector3.forward;
			}
			set
			{
				rotation = Quaternion.LookRotation(value);
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return localToWorldMatrix.MultiplyPoint3x4(p);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			return worldToLocalMatrix.MultiplyPoint3x4(p);
		}

		public Vector3 TransformDirection(Vector3 d)
		{
			return rotation * d;
		}

		public void Translate(Vector3 t, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? TransformDirection(t) : t;
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Apply(Quaternion.Euler(eulers), relativeTo);
		}

		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Apply(Quaternion.Euler(x, y, z), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			Apply(Quaternion.AngleAxis(angle, axis), relativeTo);
		}

		void Apply(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				localRotation = m_LocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			LookAt(target.position, worldUp);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f)
			{
				rotation = Quaternion.LookRotation(d, worldUp);
			}
		}

		public Transform parent
		{
			get
			{
				return m_Parent;
			}
			set
			{
				SetParent(value, true);
			}
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_Parent))
			{
				return;
			}

			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				localScale = p == null ? ws : new Vector3(Div(ws.x, p.lossyScale.x), Div(ws.y, p.lossyScale.y), Div(ws.z, p.lossyScale.z));
			}

			EngineHost.RefreshTree(gameObject);
		}

		static float Div(float a, float b)
		{
			return b == 0 ? a : a / b;
		}

		public Transform root
		{
			get
			{
				var t = this;
				while (t.m_Parent != null)
				{
					t = t.m_Parent;
				}

				return t;
			}
		}

		public int childCount
		{
			get
			{
				return m_Children.Count;
			}
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public int GetSiblingIndex()
		{
			// A root always reports 0 here; Unity gives a root's position among the scene's root
			// objects.
			return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			// Does nothing for a root here; Unity reorders the scene's root objects.
			if (m_Parent == null)
			{
				return;
			}

			var l = m_Parent.m_Children;
			l.Remove(this);
			l.Insert(System.Math.Clamp(index, 0, l.Count), this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.m_Children.Find(c => !c.m_Destroyed && c.gameObject.name == part);
				if (t == null)
				{
					return null;
				}
			}

			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}

		internal RectTransform ToRectTransform()
		{
			var r = new RectTransform { gameObject = gameObject, m_Parent = m_Parent, m_LocalPosition = m_LocalPosition, m_LocalRotation = m_LocalRotation, m_LocalScale = m_LocalScale };
			r.m_Children.AddRange(m_Children);
			foreach (var c in m_Children)
			{
				c.m_Parent = r;
			}

			if (m_Parent != null)
			{
				m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = r;
			}

			gameObject.m_Components[0] = r;
			gameObject.transform = r;
			m_Destroyed = true;
			return r;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100, 100);

		Rect ParentRect
		{
			get
			{
				return m_Parent is RectTransform r ? r.rect : new Rect(0, 0, 0, 0);
			}
		}

		Vector2 AnchorPoint
		{
			get
			{
				var pr = ParentRect;
				return pr.position + Vector2.Scale(pr.size, anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot));
			}
		}

		public Rect rect
		{
			get
			{
				var size = sizeDelta + Vector2.Scale(anchorMax - anchorMin, ParentRect.size);
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 anchoredPosition
		{
			get
			{
				return (Vector2)m_LocalPosition - AnchorPoint;
			}
			set
			{
				var p = AnchorPoint + value;
				m_LocalPosition = new Vector3(p.x, p.y, m_LocalPosition.z);
			}
		}

		public Vector2 offsetMin
		{
			get
			{
				return anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			}
			set
			{
				var d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax
		{
			get
			{
				return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			}
			set
			{
				var d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += Vector2.Scale(d, pivot);
			}
		}
	}
}
