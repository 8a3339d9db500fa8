// Stand-in for the Unity engine's AnimationState (Unity is not on this machine).
using System;

namespace UnityEngine
{
	[Serializable]
	public sealed class AnimationState
	{
		[SerializeField]
		private string m_name;
		[SerializeField]
		private AnimationClip m_clip;

		internal AnimationState(string name, AnimationClip clip)
		{
			m_name = name;
			m_clip = clip;
		}

		public string name
		{
			get { return m_name; }
		}

		public AnimationClip clip
		{
			get { return m_clip; }
			internal set { m_clip = value; }
		}

		/// <summary>
		/// Seconds into the clip.
		/// </summary>
		public float time { get; set; }
	}
}
