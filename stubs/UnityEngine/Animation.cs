// Stand-in for the Unity engine's (legacy) Animation component (Unity is not on this machine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// One state plays at a time. Its time advances with the frames while the component is active
	/// and enabled, and the clip's events are sent to the GameObject as the time passes them; a
	/// clip with a length stops (and rewinds) once that length has passed, one of length 0 plays
	/// until stopped. Nothing else is animated.
	/// </summary>
	public class Animation : Behaviour, ITickable
	{
		[SerializeField]
		private AnimationClip m_clip;
		[SerializeField]
		private List<AnimationState> m_states = new List<AnimationState>();

		private AnimationState m_playing;
		private bool m_wasActive;

		/// <summary>
		/// Plays the default clip each time the component becomes active. Off unless the scene
		/// turns it on (Unity's inspector has it on by default).
		/// </summary>
		public bool playAutomatically;

		/// <summary>
		/// The default clip, played by Play().
		/// </summary>
		public AnimationClip clip
		{
			get { return m_clip; }
			set { m_clip = value; }
		}

		public bool isPlaying
		{
			get { return m_playing != null; }
		}

		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = Find(newName);
			if (state != null)
			{
				state.clip = clip;
			}
			else
			{
				m_states.Add(new AnimationState(newName, clip));
			}
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = Find(name);
			return state != null ? state.clip : null;
		}

		public bool Play()
		{
			if (m_clip == null)
			{
				return false;
			}
			return Play(m_clip.name);
		}

		/// <summary>
		/// Stops the other states and plays this one from its start.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			m_playing = state;
			state.time = 0f;
			return true;
		}

		/// <summary>
		/// Stops and rewinds every state.
		/// </summary>
		public void Stop()
		{
			m_playing = null;
			for (int i = 0; i < m_states.Count; i++)
			{
				m_states[i].time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState state = Find(name);
			if (state == null)
			{
				return;
			}
			state.time = 0f;
			if (m_playing == state)
			{
				m_playing = null;
			}
		}

		/// <summary>
		/// The default clip always has a state under its name, as in Unity.
		/// </summary>
		private AnimationState Find(string name)
		{
			for (int i = 0; i < m_states.Count; i++)
			{
				if (m_states[i].name == name)
				{
					return m_states[i];
				}
			}
			if (m_clip != null && m_clip.name == name)
			{
				AnimationState state = new AnimationState(name, m_clip);
				m_states.Add(state);
				return state;
			}
			return null;
		}

		void ITickable.Tick(float deltaTime)
		{
			bool active = isActiveAndEnabled;
			if (active && !m_wasActive && playAutomatically)
			{
				Play();
			}
			m_wasActive = active;
			if (m_playing == null || !active)
			{
				return;
			}
			AnimationState state = m_playing;
			float from = state.time;
			float length = state.clip != null ? state.clip.length : 0f;
			state.time += deltaTime;
			bool ended = length > 0f && state.time >= length;
			if (state.clip != null)
			{
				state.clip.SendEvents(gameObject, from, ended ? length : state.time, from == 0f);
			}
			if (ended && m_playing == state)
			{
				state.time = 0f;
				m_playing = null;
			}
		}
	}
}
