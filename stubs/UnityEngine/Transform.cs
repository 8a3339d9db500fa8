// Stand-in for the Unity engine's Transform (Unity is not on this machine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position only adds up along the parents (no rotation, and scale does not move children).
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		[SerializeField]
		private Vector3 m_localPosition;
		[SerializeField]
		private Vector3 m_localScale = Vector3.one;

		protected Transform()
		{
			hasChanged = true;
		}

		public bool hasChanged { get; set; }

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		/// <summary>
		/// With worldPositionStays the world position is kept; otherwise the local position is.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Lifecycle.SetParent(this, parent, worldPositionStays);
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		public int GetSiblingIndex()
		{
			if (m_parent != null)
			{
				return m_parent.m_children.IndexOf(this);
			}
			return Lifecycle.Roots.IndexOf(m_gameObject);
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set
			{
				m_localPosition = value;
				hasChanged = true;
			}
		}

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.position + m_localPosition : m_localPosition; }
			set { localPosition = m_parent != null ? value - m_parent.position : value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set
			{
				m_localScale = value;
				hasChanged = true;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}
	}
}
