using System.Collections.Generic;
using UnityEngine;

namespace MelriLor.Core
{
	/// <summary>
	/// A weighted draw: each item's chance is its weight over the sum of the positive weights.
	/// Items with zero or negative weight are never drawn.
	/// </summary>
	public class ProportionChance<T>
	{
		private readonly List<T> m_items = new List<T>();
		private readonly List<float> m_weights = new List<float>();

		public void Add(T item, float weight)
		{
			m_items.Add(item);
			m_weights.Add(weight);
		}

		public T GetRandom(T fallback)
		{
			float total = 0f;
			for (int i = 0; i < m_weights.Count; ++i)
			{
				if (m_weights[i] > 0f)
				{
					total += m_weights[i];
				}
			}
			if (total <= 0f)
			{
				return fallback;
			}

			float roll = Random.Range(0f, total);
			float cumulative = 0f;
			T last = fallback;
			for (int i = 0; i < m_items.Count; ++i)
			{
				if (m_weights[i] <= 0f)
				{
					continue;
				}
				cumulative += m_weights[i];
				last = m_items[i];
				if (roll < cumulative)
				{
					return m_items[i];
				}
			}
			// Range includes its maximum, so a roll of exactly total lands on the last weighted item.
			return last;
		}
	}
}
