using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Asks the ad network for a rewarded video until one is ready or the tries run out. Its object
/// must stay active: deactivating it ends a caching run.
/// </summary>
public class AdBoostVideoCacher : MonoBehaviour
{
	private static AdBoostVideoCacher s_instance;

	public int MaxAttempts = 5;
	public float AttemptInterval = 2f;

	public static event Action<bool> OnVideoReadyEvent;
	public static event Action OnVideoAttemptsMaxxedEvent;

	private int m_attempts;
	private bool m_isCaching;

	public static AdBoostVideoCacher Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<AdBoostVideoCacher>();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Answers at once when a video is already available; otherwise starts a caching run unless
	/// one is going. resetCacher starts the attempt count over.
	/// </summary>
	public void CacheVideo(bool resetCacher = false)
	{
		if (resetCacher)
		{
			m_attempts = 0;
		}

		if (SingletonInstance<AdvertisingManager>.Instance.VideoAvailable)
		{
			RaiseVideoReady();
			return;
		}

		if (!m_isCaching)
		{
			m_isCaching = true;
			StartCoroutine(CacheLoop());
		}
	}

	private IEnumerator CacheLoop()
	{
		while (true)
		{
			AdvertisingManager advertising = SingletonInstance<AdvertisingManager>.Instance;
			advertising.CacheVideo();
			if (advertising.VideoAvailable)
			{
				m_isCaching = false;
				RaiseVideoReady();
				yield break;
			}

			m_attempts++;
			if (m_attempts >= MaxAttempts)
			{
				m_isCaching = false;
				if (OnVideoAttemptsMaxxedEvent != null)
				{
					OnVideoAttemptsMaxxedEvent();
				}
				yield break;
			}

			yield return new WaitForSeconds(AttemptInterval);
		}
	}

	private void OnDisable()
	{
		m_isCaching = false;
	}

	private static void RaiseVideoReady()
	{
		if (OnVideoReadyEvent != null)
		{
			OnVideoReadyEvent(true);
		}
	}
}
