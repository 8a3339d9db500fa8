using UnityEngine;

namespace MelriLor.Core
{
	public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		private static T s_instance;

		/// <summary>
		/// The scene's T, looked up on first use and again once the remembered one is destroyed;
		/// null when none is active.
		/// </summary>
		public static T Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = FindObjectOfType<T>();
				}
				return s_instance;
			}
		}
	}
}
