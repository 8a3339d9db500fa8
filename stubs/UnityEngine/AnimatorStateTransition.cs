// Stand-in for a transition of the Unity engine's animator controller (Unity is not on this
// machine).
namespace UnityEngine
{
	public sealed class AnimatorStateTransition
	{
		internal AnimatorStateTransition(AnimatorState destination, string parameter, bool value)
		{
			destinationState = destination;
			this.parameter = parameter;
			this.value = value;
		}

		public AnimatorState destinationState { get; }

		public string parameter { get; }

		public bool value { get; }

		public bool hasExitTime { get; set; }
	}
}
