// Stand-in for the Unity engine's Animator (Unity is not on this machine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Runs its controller while active and enabled: the state's clip time advances with the frames
	/// and its events are sent to the GameObject, then the first transition whose condition holds
	/// is taken (one a frame), calling OnStateExit and OnStateEnter of the states' behaviours. It
	/// starts again from the default state each time it becomes active; the parameters stay.
	/// </summary>
	public class Animator : Behaviour, ITickable
	{
		private readonly Dictionary<string, bool> m_parameters = new Dictionary<string, bool>();
		private readonly HashSet<string> m_triggers = new HashSet<string>();

		private AnimatorState m_state;
		private float m_time;
		private bool m_entered;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void SetTrigger(string name)
		{
			m_triggers.Add(name);
			m_parameters[name] = true;
		}

		public void ResetTrigger(string name)
		{
			m_triggers.Add(name);
			m_parameters[name] = false;
		}

		public void SetBool(string name, bool value)
		{
			m_parameters[name] = value;
		}

		public void Play(string stateName)
		{
			AnimatorState state = runtimeAnimatorController != null ? runtimeAnimatorController.Find(stateName) : null;
			if (state == null)
			{
				Debug.LogError("Animator.Play: state " + stateName + " could not be found.");
				return;
			}
			Enter(state);
		}

		private void Enter(AnimatorState state)
		{
			AnimatorState previous = m_state;
			m_state = state;
			m_time = 0f;
			m_entered = true;
			if (previous != null)
			{
				foreach (StateMachineBehaviour behaviour in previous.behaviours.ToArray())
				{
					behaviour.OnStateExit(this, new AnimatorStateInfo(), 0);
				}
			}
			foreach (StateMachineBehaviour behaviour in state.behaviours.ToArray())
			{
				behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
			}
		}

		void ITickable.Tick(float deltaTime)
		{
			if (!isActiveAndEnabled || runtimeAnimatorController == null)
			{
				m_state = null;
				return;
			}
			if (m_state == null)
			{
				Enter(runtimeAnimatorController.DefaultState);
			}

			AnimatorState state = m_state;
			float length = state.motion != null ? state.motion.length : 0f;
			float from = m_time;
			m_time = Mathf.Min(m_time + deltaTime, length);
			if (state.motion != null)
			{
				state.motion.SendEvents(gameObject, from, m_time, m_entered);
			}
			m_entered = false;
			if (m_state != state || !isActiveAndEnabled)
			{
				return;
			}

			foreach (AnimatorStateTransition transition in state.m_transitions)
			{
				bool value;
				m_parameters.TryGetValue(transition.parameter, out value);
				if (value == transition.value && (!transition.hasExitTime || m_time >= length))
				{
					if (m_triggers.Contains(transition.parameter))
					{
						m_parameters[transition.parameter] = false;
					}
					Enter(transition.destinationState);
					return;
				}
			}
		}
	}
}
