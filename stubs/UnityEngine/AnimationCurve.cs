// Stand-in for the Unity engine's AnimationCurve (Unity is not on this machine).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Straight lines between the keys (no tangents), held flat before the first key and after the
	/// last.
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField]
		private Keyframe[] m_keys;

		/// <summary>
		/// The keys are kept sorted by time.
		/// </summary>
		public AnimationCurve(params Keyframe[] keys)
		{
			m_keys = (Keyframe[])keys.Clone();
			Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time));
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public float Evaluate(float time)
		{
			if (m_keys.Length == 0)
			{
				return 0f;
			}
			if (time <= m_keys[0].time)
			{
				return m_keys[0].value;
			}
			for (int i = 1; i < m_keys.Length; i++)
			{
				Keyframe next = m_keys[i];
				if (time <= next.time)
				{
					Keyframe previous = m_keys[i - 1];
					float span = next.time - previous.time;
					float t = span > 0f ? (time - previous.time) / span : 1f;
					return previous.value + (next.value - previous.value) * t;
				}
			}
			return m_keys[m_keys.Length - 1].value;
		}
	}
}
