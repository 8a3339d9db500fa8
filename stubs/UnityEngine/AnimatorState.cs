// Stand-in for a state of the Unity engine's animator controller (Unity is not on this machine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Plays its clip (motion) once; its behaviours hear when it is entered and left.
	/// </summary>
	public sealed class AnimatorState
	{
		internal readonly List<AnimatorStateTransition> m_transitions = new List<AnimatorStateTransition>();

		internal AnimatorState(string name, AnimationClip motion)
		{
			this.name = name;
			this.motion = motion;
		}

		public string name { get; }

		public AnimationClip motion { get; }

		public List<StateMachineBehaviour> behaviours { get; } = new List<StateMachineBehaviour>();

		/// <summary>
		/// Taken when the parameter (a trigger, which the transition uses up, or a bool) has that
		/// value; with hasExitTime, only once the clip has played to its end.
		/// </summary>
		public AnimatorStateTransition AddTransition(AnimatorState destination, string parameter, bool value = true)
		{
			AnimatorStateTransition transition = new AnimatorStateTransition(destination, parameter, value);
			m_transitions.Add(transition);
			return transition;
		}
	}
}
