// Stand-in for the Unity engine's AudioSource (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// Nothing is heard: a source plays from Play until Stop or, when not looping, until its
	/// clip's length of frames has passed. Like Unity, it does not play on an inactive or disabled
	/// source, and stops when it becomes one.
	/// </summary>
	public class AudioSource : Behaviour, ITickable
	{
		[SerializeField]
		private AudioClip m_clip;
		[SerializeField]
		private float m_volume = 1f;
		[SerializeField]
		private bool m_loop;
		[SerializeField]
		private float m_pitch = 1f;

		private bool m_playing;
		private float m_elapsed;

		public AudioClip clip
		{
			get { return m_clip; }
			set { m_clip = value; }
		}

		public float volume
		{
			get { return m_volume; }
			set { m_volume = value; }
		}

		public bool loop
		{
			get { return m_loop; }
			set { m_loop = value; }
		}

		public float pitch
		{
			get { return m_pitch; }
			set { m_pitch = value; }
		}

		public bool isPlaying
		{
			get { return m_playing; }
		}

		public void Play()
		{
			if (m_clip == null)
			{
				return;
			}
			if (!isActiveAndEnabled)
			{
				Debug.LogError("Can not play a disabled audio source");
				return;
			}
			m_playing = true;
			m_elapsed = 0f;
		}

		public void Stop()
		{
			m_playing = false;
		}

		void ITickable.Tick(float deltaTime)
		{
			if (!m_playing)
			{
				return;
			}
			if (!isActiveAndEnabled || m_clip == null)
			{
				m_playing = false;
				return;
			}
			if (!m_loop)
			{
				m_elapsed += deltaTime;
				if (m_elapsed >= m_clip.length)
				{
					m_playing = false;
				}
			}
		}
	}
}
