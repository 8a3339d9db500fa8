using UnityEngine;

/// <summary>
/// Plays one music track at a time on its AudioSource. There is no mixer here, so the fade
/// arguments change nothing: each change is immediate.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
	[System.Serializable]
	public class MusicTrack
	{
		public MusicTrackType Type;
		public AudioClip Clip;
	}

	private static MusicManager s_instance;

	public MusicTrack[] Tracks = new MusicTrack[0];

	private AudioSource m_source;
	private MusicTrackType m_currentTrack = MusicTrackType.None;

	public static MusicManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<MusicManager>();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The track last asked for, None once stopped.
	/// </summary>
	public MusicTrackType CurrentTrack
	{
		get { return m_currentTrack; }
		private set { m_currentTrack = value; }
	}

	private AudioSource Source
	{
		get
		{
			if (m_source == null)
			{
				m_source = GetComponent<AudioSource>();
			}
			return m_source;
		}
	}

	/// <summary>
	/// A track that is already playing goes on without a restart.
	/// </summary>
	public void PlayMusic(MusicTrackType track, bool loop, bool fade)
	{
		if (CurrentTrack == track && Source.isPlaying)
		{
			return;
		}

		AudioClip clip = GetTrackClip(track);
		Source.Stop();
		Source.clip = clip;
		Source.loop = loop;
		if (clip != null)
		{
			Source.Play();
		}
		CurrentTrack = track;
	}

	public void PlayMainTheme(bool loop, bool fade)
	{
		PlayMusic(MusicTrackType.Main0, loop, fade);
	}

	public void StopMusic(bool fade)
	{
		Source.Stop();
		CurrentTrack = MusicTrackType.None;
	}

	public bool IsCurrentlyPlaying(MusicTrackType track)
	{
		return CurrentTrack == track;
	}

	private AudioClip GetTrackClip(MusicTrackType track)
	{
		foreach (MusicTrack musicTrack in Tracks)
		{
			if (musicTrack.Type == track)
			{
				return musicTrack.Clip;
			}
		}
		return null;
	}
}
