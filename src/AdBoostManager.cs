using UnityEngine;

/// <summary>
/// The income multipliers that run for a while: the wheel's win (CurrentMultiplier) and the video
/// drone's boost (ExtraMultiplier). Each falls back to 1 when its time (game time) is up.
/// </summary>
public class AdBoostManager : MonoBehaviour
{
	private static AdBoostManager s_instance;

	/// <summary>
	/// Seconds a wheel win lasts.
	/// </summary>
	public float MultiplierDuration = 300f;

	/// <summary>
	/// Raised on every change of either multiplier, expiry included.
	/// </summary>
	public System.Action onMultiplierChanged;

	private int m_multiplier = 1;
	private float m_multiplierEndTime;
	private int m_extraMultiplier = 1;
	private float m_extraMultiplierEndTime;

	public static AdBoostManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<AdBoostManager>();
			}
			return s_instance;
		}
	}

	public int CurrentMultiplier
	{
		get { return m_multiplier; }
	}

	public int ExtraMultiplier
	{
		get { return m_extraMultiplier; }
	}

	public bool HasSpunWheelOnce { get; set; }

	/// <summary>
	/// True while a rewarded video started from the wheel is playing.
	/// </summary>
	public bool ShowedAd { get; set; }

	public void SetMultiplier(int multiplier)
	{
		m_multiplier = multiplier;
		m_multiplierEndTime = Time.time + MultiplierDuration;
		HasSpunWheelOnce = true;
		RaiseMultiplierChanged();
	}

	public void SetExtraMultiplier(int multiplier, float durationSeconds)
	{
		m_extraMultiplier = multiplier;
		m_extraMultiplierEndTime = Time.time + durationSeconds;
		RaiseMultiplierChanged();
	}

	private void Update()
	{
		bool changed = false;
		if (m_multiplier != 1 && Time.time >= m_multiplierEndTime)
		{
			m_multiplier = 1;
			changed = true;
		}
		if (m_extraMultiplier != 1 && Time.time >= m_extraMultiplierEndTime)
		{
			m_extraMultiplier = 1;
			changed = true;
		}
		if (changed)
		{
			RaiseMultiplierChanged();
		}
	}

	private void RaiseMultiplierChanged()
	{
		if (onMultiplierChanged != null)
		{
			onMultiplierChanged();
		}
	}
}
