// Stand-in for the Unity engine's Input (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// The touches are the host's (SetTouches); they stay until it sets others.
	/// </summary>
	public static class Input
	{
		private static Touch[] s_touches = new Touch[0];

		public static int touchCount
		{
			get { return s_touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return s_touches[index];
		}

		public static void SetTouches(params Touch[] touches)
		{
			s_touches = (Touch[])touches.Clone();
		}

		internal static void Reset()
		{
			s_touches = new Touch[0];
		}
	}
}
