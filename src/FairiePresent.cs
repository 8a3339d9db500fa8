/*
 * Runs one present's life on its own timer. Initialise, called by the manager's CreatePresent,
 * parents it under the sector's locator and hides it. The manager then calls UpdatePresent each
 * frame to reveal the present, walk it between random horizontal anchors, and kill it at despawn
 * time. A tap through OnTapPrize grants the prize, asks the manager for particles and kills it.
 * Both kill paths go through Stop, which calls the manager's RemovePresent and blocks further
 * taps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Achievements;

/// <summary>
/// A creature that is hidden until m_prizeTimer, then walks between random anchors until
/// m_despawnTime, when it dies unless tapped first.
/// </summary>
public class FairiePresent : MonoBehaviour
{
	#region Unity wiring
	/// <summary>
	/// Extra visuals switched on only for the sector whose index equals SectorIndex.
	/// </summary>
	[System.Serializable]
	public class EnvironmentVisual
	{
		public int SectorIndex;
		public GameObject[] Visuals;
	}

	/// <summary>
	/// Kept inactive until the prize timer passes; its active state marks the present as revealed.
	/// </summary>
	public GameObject Visuals;
	public Transform ParticlesLocator;

	public EnvironmentVisual[] EnvironmentVisuals;
	#endregion

    #region Animation
    [Header("Animation")]
    public Animation Animation;
    public string WalkAnimation;
    public string DeathAnimation;
    #endregion

    #region Basic Movement Members
    /// <summary>
    /// Horizontal anchor as a fraction of the parent's width; the default -0.2 starts the present
    /// left of the parent's left edge.
    /// </summary>
    public float InitialAnchor = -0.2f;
	/// <summary>
	/// Random walk targets are drawn between MinAnchor and MaxAnchor.
	/// </summary>
	public float MinAnchor = 0.2f;
	public float MaxAnchor = 1f;
	/// <summary>
	/// Anchor units per second, so 0.1 crosses the full parent width in 10 seconds; also scales the
	/// minimum retarget distance.
	/// </summary>
	public float Speed = 0.1f;
	#endregion

	#region Members
    protected ClickerConstants.Prize m_currentPrize;
    protected float m_prizeReward;
    protected float m_prizeTimer;
    /// <summary>
    /// Reveal time plus the manager's wait time; for example 45 + 10 despawns at 55 seconds.
    /// </summary>
    protected float m_despawnTime;

    /// <summary>
    /// Seconds elapsed since Initialise, advanced only while m_prizeEnabled.
    /// </summary>
    protected float m_currentTimer;
    protected bool m_prizeEnabled;
    protected bool m_killed;

    /// <summary>
    /// Current walk leg: where it began and where it heads.
    /// </summary>
    protected float m_startAnchor;
    protected float m_targetAnchor;

    #endregion

    public FairieManager Manager { get; private set; }

    public LevelupObjectController ObjectForPrize { get; private set; }

    /// <summary>
    /// Seconds until reveal, clamped at 0. The setter moves elapsed time, not the reveal time: with
    /// m_prizeTimer 40, setting 5 makes m_currentTimer 35. Despawn stays at m_despawnTime, so the
    /// visible window keeps its length.
    /// </summary>
    public float TimeToSpawn
	{
		get
		{
		    float timeToSpawn = m_prizeTimer - m_currentTimer;
		    return timeToSpawn > 0f ? timeToSpawn : 0f;
        }
		set
		{
		    m_currentTimer = m_prizeTimer - value;
		}
	}

    /// <summary>
    /// Must run before UpdatePresent. The object needs a RectTransform, and objectForPrize needs a
    /// Room with a Sector.
    /// </summary>
    public virtual void Initialise(FairieManager manager, LevelupObjectController objectForPrize, ClickerConstants.Prize prize, float reward, float prizeTimer, float waitTime)
    {
        Manager = manager;
        ObjectForPrize = objectForPrize;

        m_currentPrize = prize;
        m_prizeReward = reward;
        m_prizeTimer = prizeTimer;
        m_despawnTime = prizeTimer + waitTime;

		RectTransform rect = transform as RectTransform;
		
		Room room = ObjectForPrize.GetComponent<Room>();

        rect.SetParent(GetLocator(room), false);
		m_startAnchor = InitialAnchor;
		// Only the x anchors change, so the prefab's vertical layout is kept.
		rect.anchorMin = rect.anchorMin.SetX(m_startAnchor);
		rect.anchorMax = rect.anchorMax.SetX(m_startAnchor);
		rect.pivot = new Vector2(0.5f, 0.5f);
		m_targetAnchor = UnityEngine.Random.Range(MinAnchor, MaxAnchor);

		for (int i = 0; i < EnvironmentVisuals.Length; ++i)
		{
			EnvironmentVisual env = EnvironmentVisuals[i];
			if (env.SectorIndex == room.Sector.SectorIndex)
			{
				for (int v = 0; v < env.Visuals.Length; ++v )
				{
					env.Visuals[v].SetActive(true);
				}
			}
		}

        // Clears the state that Stop sets.
        m_prizeEnabled = true;
        m_killed = false;
        m_currentTimer = 0f;
		Visuals.SetActive(false);
    }

    /// <summary>
    /// Parent used by Initialise; it is virtual, so a subclass can return another transform.
    /// </summary>
    public virtual UnityEngine.Transform GetLocator(Room room)
    {
        return room.Sector.PresentLocator;
    }
    
    /// <summary>
    /// Unity stops coroutines when an object is deactivated, so a death coroutine cut short that
    /// way never destroys it; a killed present is destroyed on re-enable instead. A revealed live
    /// present restarts its walk clip.
    /// </summary>
    private void OnEnable()
    {
    	if (m_killed)
    	{
			StopAllCoroutines();
			Destroy(gameObject);
		}
		else if (Visuals.activeSelf)
		{
			Animation.Play(WalkAnimation);
		}
    }

	public virtual void UpdatePresent()
	{
	    if (m_prizeEnabled)
	    {
	        m_currentTimer += Time.deltaTime;
	        if (m_currentTimer >= m_prizeTimer && !Visuals.activeSelf)
	        {
	            Visuals.SetActive(true);
				Animation.Play(WalkAnimation);
	        }

	        if (m_currentTimer >= m_despawnTime)
	        {
	            Kill();
	        }
	        else if (Visuals.activeSelf)
	        {
	            RectTransform rect = transform as RectTransform;
	            if (rect != null)
	            {
	                // Sign of the current leg. For example, start -0.2 and target 0.6 move it
	                // right by Speed times deltaTime each frame.
	                float direction = Mathf.Sign(m_targetAnchor - m_startAnchor);
	                float delta = direction * Speed * Time.deltaTime;
	                rect.anchorMin = rect.anchorMin.SetX(rect.anchorMin.x + delta);
	                rect.anchorMax = rect.anchorMax.SetX(rect.anchorMax.x + delta);

	                // The leg ends once the distance covered from the start passes the leg length,
	                // so the present can overshoot the target by up to one frame's step.
	                if (Mathf.Abs(rect.anchorMin.x - m_startAnchor) > Mathf.Abs(m_targetAnchor - m_startAnchor))
	                {
						m_startAnchor = rect.anchorMin.x;
		                m_targetAnchor	= UnityEngine.Random.Range(MinAnchor, MaxAnchor);

						// don't move if the new target is too close to the start point
						int trialCounter = 0;
						// Retries up to 20 times for a target at least 2 x Speed away (0.2 by
						// default); after that the last draw is kept even if closer.
						while (Mathf.Abs(m_targetAnchor - m_startAnchor) < 2.0f * Speed && trialCounter < 20)
						{
							++trialCounter;
							m_targetAnchor = UnityEngine.Random.Range(MinAnchor, MaxAnchor);
						}
	                }
                    float localScale = direction == 0f ? 1f : direction;

                    // Flips the body horizontally to face this frame's travel direction.
                    rect.localScale = rect.localScale.SetX(localScale);
	            }
	        }
	    }
	}

    /// <summary>
    /// Ignored once Stop has run, so a second tap does nothing. The one-off gold gift replaces
    /// whatever prize this present held. Cash example: 500 per second with reward 0.1 adds 50.
    /// Shares example: investor total 10 times 0.05 is 0.5, raised to the minimum of 1.
    /// </summary>
    public virtual void OnTapPrize()
    {
        if (ObjectForPrize != null && m_prizeEnabled)
        {
            TutorialManager tutorialManager = TutorialManager.Instance;
            AchievementManager achievementManager = AchievementManager.Instance;
            ClickerGameController gameController = ClickerGameController.Instance;

            if (tutorialManager.IsUnlocked(TutorialManager.Unlockable.PresentsWithGold) && !gameController.HasFreeFairyGold)
            {
                // one off, change prize and start the shop tutorial
                m_currentPrize = ClickerConstants.Prize.Gold;
                m_prizeReward = 1f;
                ClickerGameController.Instance.HasFreeFairyGold = true;
                
                tutorialManager.StartTutorial(Tutorial.TutorialType.UnlockShop);
            }

			FairieManager.Instance.PlayFairieSound();

		    // A Video prize matches none of the branches below, so no currency is added here and
		    // its label stays empty.
		    string description = string.Empty;
            if (m_currentPrize == ClickerConstants.Prize.Cash)
            {
                double value = LevelUpObjectManager.Instance.TotalValuePerSecondForAllGames() * m_prizeReward;

                ClickerGameController.Instance.AddCash(value, false);
                
				// Removing .00 drops a zero fraction from the printed amount.
				description = "+ " + ClickerHelpers.PrettyPrintDouble(value, 2, true).Replace(".00", string.Empty);

				tutorialManager.StartTutorial(Tutorial.TutorialType.Presents2);
            }
            else if (m_currentPrize == ClickerConstants.Prize.Shares)
            {
                // (add "prestige" currency)
                double value = InvestorManager.Instance.CurrentInvestorTotal * m_prizeReward;
                value = value > 1 ? value : 1;

                InvestorManager.Instance.AddSharesBonus(value);
                description = "+ " + ClickerHelpers.PrettyPrintDouble(value, 0, true).Replace(".00", string.Empty);

            }
            else if (m_currentPrize == ClickerConstants.Prize.Gold)
            {
				ClickerGameController.Instance.AddGold(m_prizeReward);
			    ClickerAnalytics.Instance.ReportCurrencyGained(m_prizeReward, "FAIRIE_PRESENT", "Gold");
				description = "+ " + Mathf.RoundToInt(m_prizeReward) + " " + LocalizationManager.Instance.GetLocalizedText("Fairie_GoldBonus", "Gold");
			}
			
			achievementManager.OnCreatureSquashed();

			ClickerGameController.Instance.SaveData();
			Room room = ObjectForPrize.GetComponent<Room>();
		    Manager.CreateParticles(ParticlesLocator, room.Sector.PresentParticlesContainer, description, m_currentPrize);
			Kill();
        }
    }

    /// <summary>
    /// Disables input and hands the present back to the manager, which releases its location and
    /// sector count. The flags make later taps, updates and re-enables treat it as dead.
    /// </summary>
    protected void Stop()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.interactable = false;
        }
        Touchable touch = GetComponent<Touchable>();
        if (touch != null)
        {
            touch.enabled = false;
        }

		FairieManager.Instance.RemovePresent(this);
        m_prizeEnabled = false;
		m_killed = true;
    }

	/// <summary>
	/// Destroys at once without playing the death clip.
	/// </summary>
	protected void KillNoAnimation()
	{
		Stop();
		Destroy(gameObject);
	}

	/// <summary>
	/// StartCoroutine needs an active object, so an inactive present is destroyed at once; an
	/// active one waits out the death clip first.
	/// </summary>
	protected void Kill()
	{
	    Stop();
		Animation.Play(DeathAnimation);
		AnimationClip clip = Animation.GetClip(DeathAnimation);
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(OnKillAnimationFinished(clip.length));
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
	
	private IEnumerator OnKillAnimationFinished(float delay)
	{
        yield return new WaitForSeconds(delay);
        Destroy(this.gameObject);
	}

}
