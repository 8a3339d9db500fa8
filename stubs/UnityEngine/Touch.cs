// Stand-in for the Unity engine's Touch (Unity is not on this machine).
namespace UnityEngine
{
	public struct Touch
	{
		public Touch(TouchPhase phase, Vector2 position)
		{
			this.phase = phase;
			this.position = position;
		}

		public TouchPhase phase { get; set; }

		public Vector2 position { get; set; }
	}
}
