using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects on AudioSources of its own GameObject, reusing a source once it is idle.
/// </summary>
public class SoundManager : MonoBehaviour
{
	[System.Serializable]
	public class SoundClip
	{
		public ClickerSound Sound;
		public AudioClip Clip;
	}

	private const float RepeatDelay = 0.1f;
	private const float MinPitch = 0.95f;
	private const float MaxPitch = 1.05f;

	private static SoundManager s_instance;

	public SoundClip[] Clips = new SoundClip[0];

	private readonly List<AudioSource> m_sources = new List<AudioSource>();
	private readonly Dictionary<AudioSource, float> m_startTimes = new Dictionary<AudioSource, float>();

	public static SoundManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<SoundManager>();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The clip set for sound, or null when there is none.
	/// </summary>
	public AudioClip GetSoundClip(ClickerSound sound)
	{
		foreach (SoundClip soundClip in Clips)
		{
			if (soundClip.Sound == sound)
			{
				return soundClip.Clip;
			}
		}
		return null;
	}

	public AudioSource PlaySoundType(ClickerSound sound, float volume, bool bDelay = true, bool bUsePitchVariation = true)
	{
		return PlaySoundType(sound, false, volume, bDelay, bUsePitchVariation);
	}

	/// <summary>
	/// With bDelay, a sound started less than RepeatDelay seconds ago is not started again; the
	/// source already playing it is returned. Null when the sound has no clip.
	/// </summary>
	public AudioSource PlaySoundType(ClickerSound sound, bool looped, float volume, bool bDelay, bool bUsePitchVariation)
	{
		return Play(GetSoundClip(sound), looped, volume, bDelay, bUsePitchVariation);
	}

	public AudioSource PlaySound(AudioClip clip, float volume, bool bDelay, bool bUsePitchVariation)
	{
		return Play(clip, false, volume, bDelay, bUsePitchVariation);
	}

	public void StopSound(ClickerSound sound)
	{
		AudioClip clip = GetSoundClip(sound);
		if (clip == null)
		{
			return;
		}
		foreach (AudioSource source in m_sources)
		{
			if (source.clip == clip && source.isPlaying)
			{
				source.Stop();
			}
		}
	}

	private AudioSource Play(AudioClip clip, bool looped, float volume, bool bDelay, bool bUsePitchVariation)
	{
		if (clip == null)
		{
			return null;
		}

		if (bDelay)
		{
			foreach (AudioSource playing in m_sources)
			{
				if (playing.clip == clip && playing.isPlaying && Time.time - m_startTimes[playing] < RepeatDelay)
				{
					return playing;
				}
			}
		}

		AudioSource source = GetIdleSource();
		source.clip = clip;
		source.loop = looped;
		source.volume = volume;
		source.pitch = bUsePitchVariation ? Random.Range(MinPitch, MaxPitch) : 1f;
		source.Play();
		m_startTimes[source] = Time.time;
		return source;
	}

	private AudioSource GetIdleSource()
	{
		foreach (AudioSource source in m_sources)
		{
			if (!source.isPlaying)
			{
				return source;
			}
		}

		AudioSource added = gameObject.AddComponent<AudioSource>();
		m_sources.Add(added);
		return added;
	}
}
