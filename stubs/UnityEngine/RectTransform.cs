// Stand-in for the Unity engine's RectTransform (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// Anchors and pivot are kept as values; they do not move the rectangle. Its corners are
	/// sizeDelta placed around position by the pivot.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		[SerializeField]
		private Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField]
		private Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField]
		private Vector2 m_pivot = new Vector2(0.5f, 0.5f);
		[SerializeField]
		private Vector2 m_sizeDelta = new Vector2(100f, 100f);

		private RectTransform()
		{
		}

		public Vector2 anchorMin
		{
			get { return m_anchorMin; }
			set
			{
				m_anchorMin = value;
				hasChanged = true;
			}
		}

		public Vector2 anchorMax
		{
			get { return m_anchorMax; }
			set
			{
				m_anchorMax = value;
				hasChanged = true;
			}
		}

		public Vector2 pivot
		{
			get { return m_pivot; }
			set
			{
				m_pivot = value;
				hasChanged = true;
			}
		}

		public Vector2 sizeDelta
		{
			get { return m_sizeDelta; }
			set
			{
				m_sizeDelta = value;
				hasChanged = true;
			}
		}

		/// <summary>
		/// Fills bottom-left, top-left, top-right, bottom-right.
		/// </summary>
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Vector3 center = position;
			float left = center.x - m_pivot.x * m_sizeDelta.x;
			float bottom = center.y - m_pivot.y * m_sizeDelta.y;
			float right = left + m_sizeDelta.x;
			float top = bottom + m_sizeDelta.y;
			fourCornersArray[0] = new Vector3(left, bottom, center.z);
			fourCornersArray[1] = new Vector3(left, top, center.z);
			fourCornersArray[2] = new Vector3(right, top, center.z);
			fourCornersArray[3] = new Vector3(right, bottom, center.z);
		}
	}
}
