/*
 * Runs an on-screen drone prize as a per-frame state machine. Once the prize timer elapses, it
 * shows the visuals, starts a looping flight sound and wanders between random horizontal anchor
 * targets while Idle. It switches to Leaving at the despawn time, or when no video ad is
 * available, and slides off the left edge. In Left it is removed silently; Kill removes it with an
 * explosion sound and ends in Done. Tapping while Idle or Leaving returns it to Idle and hands it
 * to the popup.
 */
using UnityEngine;

public class IVIPresent : FairiePresent
{
	// Data
	private IVIState m_state = IVIState.Idle;
	/// <summary>
	/// Peak volume of the flight loop; proximity fading scales down from this value.
	/// </summary>
	private static readonly float DroneFlyingVolume = 0.15f;

	// Logic
	public bool ShowSuperchargerText { get; set; }
	private AudioSource DroneFlyingSFX { get; set; }

	/// <summary>
	/// Lets outside code move the drone to any state, such as Kill, which the next UpdatePresent
	/// acts on.
	/// </summary>
	public void SetState(IVIState state)
	{
		m_state = state;
	}

	#region Overrides
	public override void Initialise(FairieManager manager, LevelupObjectController objectForPrize, ClickerConstants.Prize prize, float reward, float prizeTimer, float waitTime)
	{
		base.Initialise(manager, objectForPrize, prize, reward, prizeTimer, waitTime);
	}

	public override void UpdatePresent()
	{
		if (m_prizeEnabled)
		{
			m_currentTimer += Time.deltaTime;
			// The activeSelf check makes the spawn step run once, and the sound starts only if no
			// handle is held.
			if (m_currentTimer >= m_prizeTimer && !Visuals.activeSelf)
			{
				Visuals.SetActive(true);
				// play spawn animation
				Animation.Play(WalkAnimation);

				if (DroneFlyingSFX == null)
				{
					DroneFlyingSFX = SoundManager.Instance.PlaySoundType(ClickerSound.droneFlying, true, DroneFlyingVolume, bDelay : false, bUsePitchVariation: false);
				}
			}

			// Returning skips the proximity and ad checks this frame; Leaving movement begins next
			// frame.
			if (m_currentTimer >= m_despawnTime && m_state == IVIState.Idle)
			{
				m_state = IVIState.Leaving;
				return;
			}
			else if (m_state == IVIState.Idle)
			{
				if (Visuals.activeSelf)
				{
					RectTransform rectTransform = transform as RectTransform;
					if (rectTransform != null)
					{
						// Start 0.3 and target 0.7 give a sign of +1, so both anchors move right
						// by Speed times deltaTime.
						float directionSign = Mathf.Sign(m_targetAnchor - m_startAnchor);
						float move = directionSign * Speed * Time.deltaTime;
						{
							// we follow the ivi.
							rectTransform.anchorMin = rectTransform.anchorMin.SetX(rectTransform.anchorMin.x + move);
							rectTransform.anchorMax = rectTransform.anchorMax.SetX(rectTransform.anchorMax.x + move);
						}

						// if we went past the destination, roll a new destination
						if (Mathf.Abs(rectTransform.anchorMin.x - m_startAnchor) > Mathf.Abs(m_targetAnchor - m_startAnchor))
						{
							// Rerolls the target up to 20 times until it is at least 2*Speed away;
							// after 20 tries the last roll is kept anyway.
							m_startAnchor = rectTransform.anchorMin.x;
							m_targetAnchor = Random.Range(MinAnchor, MaxAnchor);
							int iter = 0;
							while (Mathf.Abs(m_targetAnchor - m_startAnchor) < 2 * Speed && iter < 20)
							{
								iter++;
								m_targetAnchor = Random.Range(MinAnchor, MaxAnchor);
							}
						}

						// Sets localScale.x to plus or minus one so the drone faces the direction
						// it just moved.
						float flip = directionSign == 0 ? 1 : directionSign;
						rectTransform.localScale = rectTransform.localScale.SetX(flip);
					}
				}
			}
			else if (m_state == IVIState.Leaving)
			{
				m_targetAnchor = MinAnchor * 2f;
				if (Visuals.activeSelf)
				{
					RectTransform rectTransform = transform as RectTransform;
					if (rectTransform != null)
					{
						float move = Speed * Time.deltaTime;
						{
							// we follow the ivi.
							rectTransform.anchorMin = rectTransform.anchorMin.SetX(rectTransform.anchorMin.x - move);
							rectTransform.anchorMax = rectTransform.anchorMax.SetX(rectTransform.anchorMax.x - move);
						}
						rectTransform.localScale = rectTransform.localScale.SetX(-1);
						// With MinAnchor 0.1, the drone counts as gone once anchorMin.x drops
						// below -0.2.
						if (rectTransform.anchorMin.x < -MinAnchor * 2f)
						{
							m_state = IVIState.Left;
						}
					}
				}
			}
			else if (m_state == IVIState.Left)
			{
				KillNoAnimation();
				SoundManager.Instance.StopSound(ClickerSound.droneFlying);
				// Clearing the handle makes the proximity block below skip this drone.
				DroneFlyingSFX = null;
			}
			else if (m_state == IVIState.Kill)
			{
				Kill();
				// Moving straight to Done makes the explosion sound play only once.
				m_state = IVIState.Done;
				SoundManager.Instance.StopSound(ClickerSound.droneFlying);
				DroneFlyingSFX = null;
				SoundManager.Instance.PlaySoundType(ClickerSound.droneExplode, 0.2f, false, false);
			}

			// sfx proximity
			if (Visuals.activeSelf && DroneFlyingSFX != null)
			{
				RectTransform rectTransform = transform as RectTransform;
				if (rectTransform != null)
				{
					if (rectTransform.anchorMin.x < MinAnchor)
					{
						// With MinAnchor 0.1 and x at 0.05, the ratio is 0.5, so the volume is
						// 0.075; a negative x clamps to silence.
						float proximity = rectTransform.anchorMin.x / MinAnchor;
						DroneFlyingSFX.volume = Mathf.Clamp(proximity, 0f, 1f) * DroneFlyingVolume;
					}
				}
			}

			if (!SingletonInstance<AdvertisingManager>.Instance.VideoAvailable && m_state == IVIState.Idle)
			{
				m_state = IVIState.Leaving;
			}
		}
	}
	#endregion

	#region MonoBehaviour
	private void OnDisable()
	{
		// The flight sound is stopped only when a sound manager exists, but the handle is always
		// cleared.
		if (SoundManager.Instance != null)
		{
			SoundManager.Instance.StopSound(ClickerSound.droneFlying);
		}
		DroneFlyingSFX = null;
	}
	#endregion

	public void EnableDeathParticles()
	{
		Room room = ObjectForPrize.GetComponent<Room>();

		string message = string.Empty;
		if (ShowSuperchargerText)
		{
			message = LocalizationManager.Instance.GetLocalizedText("Video_Drone_UltraMegaSuperCharger", "UltraMega SuperCharger!");
		}

		// Particles go into the prize room's sector container, with an empty message unless
		// ShowSuperchargerText is set.
		Manager.CreateParticles(ParticlesLocator, room.Sector.PresentParticlesContainer, message, m_currentPrize);
	}

	public override void OnTapPrize()
	{
		// A Leaving drone is put back to Idle so it stops moving off while the popup is open; taps
		// in other states are ignored.
		if (m_state == IVIState.Idle || m_state == IVIState.Leaving)
		{
			m_state = IVIState.Idle;
			SingletonInstance<IviPopup>.Instance.SetIviPresent(this);
			SingletonInstance<IviPopup>.Instance.ShowIviPopup();
		}
	}

	public override Transform GetLocator(Room room)
	{
		return room.Sector.IviLocator;
	}

	public void OnVideoWatchStart()
	{
		// Reuses OnDisable to stop the flight loop when a video starts.
		OnDisable();
	}
}
