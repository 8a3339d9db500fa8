// Stand-in for the Unity engine's Screen (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// The host sets the size (default 1080 x 1920, portrait).
	/// </summary>
	public static class Screen
	{
		public static int width { get; set; } = 1080;

		public static int height { get; set; } = 1920;

		internal static void Reset()
		{
			width = 1080;
			height = 1920;
		}
	}
}
