using System.Collections.Generic;
using UnityEngine;

namespace MelriLor.Core
{
	public static class CollectionExtensions
	{
		/// <summary>
		/// A random element, or default(T) when the list is empty.
		/// </summary>
		public static T GetRandom<T>(this IList<T> list)
		{
			if (list.Count == 0)
			{
				return default(T);
			}
			return list[Random.Range(0, list.Count)];
		}
	}
}
