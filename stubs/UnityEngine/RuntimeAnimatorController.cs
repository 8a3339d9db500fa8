// Stand-in for the Unity engine's RuntimeAnimatorController, the controller asset an Animator runs
// (Unity is not on this machine). The host builds it, as Unity loads it from the asset.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		private readonly List<AnimatorState> m_states = new List<AnimatorState>();

		/// <summary>
		/// The first state added is the default one.
		/// </summary>
		public AnimatorState AddState(string name, AnimationClip motion)
		{
			AnimatorState state = new AnimatorState(name, motion);
			m_states.Add(state);
			return state;
		}

		internal AnimatorState DefaultState
		{
			get { return m_states.Count > 0 ? m_states[0] : null; }
		}

		internal AnimatorState Find(string name)
		{
			return m_states.Find(state => state.name == name);
		}
	}
}
