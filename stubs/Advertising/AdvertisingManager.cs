// Stand-in for the ad network's AdvertisingManager: one rewarded video at a time, its outcome set
// by the host (no ad network here).
using System;
using System.Collections;
using UnityEngine;

public class AdvertisingManager : SingletonInstance<AdvertisingManager>
{
	/// <summary>
	/// Host setting: whether the network has a video to give.
	/// </summary>
	public bool HasInventory = true;

	/// <summary>
	/// Host setting: whether the player watches a shown video to its end.
	/// </summary>
	public bool WatchToEnd = true;

	/// <summary>
	/// Host setting: how long a video plays before the network answers.
	/// </summary>
	public float VideoLength = 1f;

	private bool m_videoCached;

	public bool VideoAvailable
	{
		get { return m_videoCached; }
	}

	/// <summary>
	/// A video is cached when the device is online and the network has inventory.
	/// </summary>
	public void CacheVideo()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable && HasInventory)
		{
			m_videoCached = true;
		}
	}

	/// <summary>
	/// Plays and uses up the cached video, answering once it has played whether it was watched to
	/// its end; answers false at once when none was cached.
	/// </summary>
	public void ShowVideo(Action<bool> onComplete)
	{
		if (!m_videoCached)
		{
			if (onComplete != null)
			{
				onComplete(false);
			}
			return;
		}

		m_videoCached = false;
		StartCoroutine(PlayVideo(onComplete));
	}

	private IEnumerator PlayVideo(Action<bool> onComplete)
	{
		yield return new WaitForSeconds(VideoLength);
		if (onComplete != null)
		{
			onComplete(WatchToEnd);
		}
	}
}
