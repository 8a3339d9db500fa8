/*
 * Spawns and tracks timed prize presents placed at purchased level-up objects, and turns tapped
 * prizes into particle feedback and sound. Update calls Setup every frame, which tops up the live
 * presents to a target derived from GamesActive. For each new present Setup picks a free location,
 * enforces a per-sector cap, and chooses either a weighted currency prize or the ad-video drone
 * prize through ShouldCreateIVI. CreatePresent builds the object and records it in three shared
 * structures (present list, used locations, per-sector counters), which RemovePresent and
 * StopFairieMode undo. LoadFromParse overwrites the tuning fields, which are read each time a
 * present is created.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

using MelriLor.Core;

using ClickerGame;
using Achievements;
using DateTime = System.DateTime;

public class FairieManager : MonoBehaviour
{
	#region Public Members
	/// <summary>
	/// Prefabs for ordinary presents, one picked at random per present; a null or empty array stops
	/// Setup and CreatePresentForNUF from creating any.
	/// </summary>
	public GameObject[] PresentTemplates;
	/// <summary>
	/// Prefab used only for the Video prize.
	/// </summary>
	public GameObject IviTemplate;

	/// <summary>
	/// Indexed by the prize constants below, so a Video particle needs at least four entries.
	/// </summary>
	public GameObject[] ParticleTemplates;
	#endregion

    #region Private Members
    private static FairieManager _instance;

	/// <summary>
	/// Relative spawn weights for Cash, Shares and Gold, indexed by CashPrize, SharesPrize and
	/// GoldPrize; with all three unlocked the defaults give 80 : 19.5 : 0.5.
	/// </summary>
	private List<float> m_prizePercents = new List<float>() { 80f, 19.5f, 0.5f };
	/// <summary>
	/// Reward handed to each present. The cash and shares values are fractions multiplied by a base
	/// value on tap (0.1 of value per second, 0.05 of investor total), while gold is added as is.
	/// </summary>
	private List<float> m_prizeAmounts = new List<float>() { 0.1f, 0.05f, 1f };
	/// <summary>
	/// Bounds in seconds of the random delay before a present becomes visible; immediate presents
	/// ignore them.
	/// </summary>
	private float m_minTime = 30f;
	private float m_maxTime = 60f;
	/// <summary>
	/// Seconds a present stays available after it appears, before it despawns.
	/// </summary>
	private float m_waitTime = 10f;

	/// <summary>
	/// Presents wanted per active game; Setup rounds the product up, so 7 games at 0.2 gives
	/// ceil(1.4) = 2.
	/// </summary>
	private float m_spawnValuePerGame = 0.2f;
	/// <summary>
	/// Cap on live presents per sector, enforced through m_sectorFairieCounters.
	/// </summary>
	private int m_maxSpawnPerArea = 5;
	
	/// <summary>
	/// Cooldown written to IVIDroneNextSeen when a Video present is created; 14400 seconds by
	/// default.
	/// </summary>
	private int m_IVIDroneCooldownSeconds = 3600 * 4;
	private int m_IVIDroneMultiplierValue = 15;
	private int m_IVIDroneMultiplierDurationSeconds = 60;
	
	/// <summary>
	/// Calls since the voice line last played; see PlayFairieSound.
	/// </summary>
	private int m_fairieSoundCounter = 0;
	
	/// <summary>
	/// Running sorting-order shift so each new present draws above earlier ones; see CreatePresent.
	/// </summary>
	private int m_spriteLayerOffset = 0;
	
    private const int CashPrize = 0;
    private const int SharesPrize = 1;
    private const int GoldPrize = 2;
    /// <summary>
    /// Only ParticleTemplates is indexed with this; the two prize lists above hold three entries.
    /// </summary>
    private const int VideoPrize = 3;

    #endregion

    #region Update
    /// <summary>
    /// Locations that currently hold a present. Setup hands it to GetUnusedObjectControllers on
    /// each call, and RemovePresent releases entries.
    /// </summary>
    private HashSet<LevelupObjectController> m_objectsForPrizes = new HashSet<LevelupObjectController>();
    private List<FairiePresent> m_fairiePresents = new List<FairiePresent>();

    /// <summary>
    /// Live present count per sector. Keys are added on first use, CreatePresent increments the
    /// count and RemovePresent decrements it.
    /// </summary>
    private Dictionary<Sector, int> m_sectorFairieCounters = new Dictionary<Sector, int>();

    /// <summary>
    /// Every check must pass: the stored cooldown time has passed, the player has reset at least
    /// once, no ad multiplier above 1 is running, a video is ready, and no IVIPresent is live. When
    /// no video is ready, it requests caching one and returns false, so a later call can succeed.
    /// </summary>
    private bool ShouldCreateIVI()
	{
		DateTime nextSeen = ClickerGameController.Instance.IVIDroneNextSeen;
		
		if (nextSeen > DateTime.Now)
		{
		    return false;
		}
		
		if (ClickerGameController.Instance.LifeTimeResets < 1)
		{
			return false;
		}
		
		int mult = AdBoostManager.Instance.ExtraMultiplier;
		bool boostEnabled = (mult > 1);
		
		if (boostEnabled)
		{
			return false;
		}
		
		bool available = SingletonInstance<AdvertisingManager>.Instance.VideoAvailable;
		
		if (!available)
		{
		    SingletonInstance<AdvertisingManager>.Instance.CacheVideo();
		    return false;
		}
		
		for (int i = 0; i < m_fairiePresents.Count; ++i)
		{
			// Exact type comparison, so only objects whose runtime type is IVIPresent count, not
			// subclasses.
			if (m_fairiePresents[i].GetType() == typeof(IVIPresent))
			{
				return false;
			}
		}
		
		return true;
	}
	#endregion
	
	public bool FairieModeActive { get; private set; }
    /// <summary>
    /// Drives how many presents Setup keeps alive; zero means none are spawned.
    /// </summary>
    public int GamesActive { get; set; }
	
	public int IVIDroneMultiplierValue
	{
		get
		{
			return m_IVIDroneMultiplierValue;
		}
	}
	
	public int IVIDroneMultiplierDuration
	{
		get
		{
			return m_IVIDroneMultiplierDurationSeconds;
		}
	}

    public void StartFairieMode()
    {
        FairieModeActive = true;
        // Spawns right away instead of waiting for the next Update.
        Setup(); 
    }

    public void StopFairieMode()
    {
        // Zeroing GamesActive makes the next Setup compute zero presents, so nothing respawns
        // until it is raised again.
        GamesActive = 0;
        FairieModeActive = false;
        for (int i = 0; i < m_fairiePresents.Count; ++i)
        {
            // RemovePresent is not called for these, so the tracking collections are cleared by
            // hand below.
            Destroy(m_fairiePresents[i].gameObject);
        }
        m_fairiePresents.Clear();
        m_objectsForPrizes.Clear();
        m_sectorFairieCounters.Clear();
    }

    public static FairieManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Lazily finds the scene instance on first use; stays null if none exists.
                _instance = FindObjectOfType<FairieManager>();
            }
            return _instance;
        }
    }
    
	public void Update()
	{
		// Runs before the presents update so freed slots are refilled each frame.
		Setup();
		for (int i = 0; i < m_fairiePresents.Count; ++i)
		{
			m_fairiePresents[i].UpdatePresent();
		}
	}
	
	private void Setup()
	{
		TutorialManager tutorialManager = TutorialManager.Instance;
		// Nothing spawns until coin presents are unlocked.
		if (!tutorialManager.IsUnlocked(TutorialManager.Unlockable.PresentsWithCoins))
		{
			return;
		}
		
		int prizesToCreate = Mathf.CeilToInt(GamesActive * m_spawnValuePerGame);

        // Fetched once per call. Each chosen location is removed from this local list, so one pass
        // never places two presents at the same object.
        var objectControllers = LevelUpObjectManager.Instance.GetUnusedObjectControllers(m_objectsForPrizes);
		for (int i = 0; i < prizesToCreate; ++i)
		{
			// Slot i counts as filled when more than i presents exist, so only the shortfall is
			// created. With a target of 2 and 1 live present, i = 0 is skipped and i = 1 creates
			// one.
			if (m_fairiePresents.Count > i)
			{
				// skip if one is already active
				continue;
			}

		    // A null pick, or a location without a Room or Sector, skips this slot with a warning;
		    // because Setup runs every frame, the slot is retried.
		    var objectController = LevelUpObjectManager.Instance.GetRandomPurchasedObjectControllerFromList(objectControllers);

		    if (objectController == null)
		    {
		        Log.Warning("No present location found", this.gameObject);
		        continue;
		    }

		    var room = objectController.GetComponent<Room>();

		    if (room == null)
		    {
		        Log.Warning("No room found", this.gameObject);
                continue;
		    }

		    var sector = room.Sector;

		    if (sector == null)
		    {
		        Log.Warning("No sector found", this.gameObject);
		        continue;
		    }

		    // Seeded here because CreatePresent increments the count through the indexer, which
		    // needs the key to exist.
		    if (!m_sectorFairieCounters.ContainsKey(sector))
		    {
		        m_sectorFairieCounters.Add(sector, 0);
		    }

		    // Caps presents per sector; CreatePresent takes the counter for each present it makes,
		    // and RemovePresent releases it.
		    if (m_sectorFairieCounters[sector] >= m_maxSpawnPerArea)
		    {
		        continue;
		    }

            ClickerConstants.Prize prize = ClickerConstants.Prize.None;
		    // Rechecked per slot; creating a Video present moves the cooldown forward, so a later
		    // call in the same pass returns false.
		    bool spawnIvi = ShouldCreateIVI();
			if (!spawnIvi)
			{
				// Only unlocked prize types get a weight, so with shares and gold locked every
				// present is Cash.
				ProportionChance<ClickerConstants.Prize> chance = new ProportionChance<ClickerConstants.Prize>();
				if (tutorialManager.IsUnlocked(TutorialManager.Unlockable.PresentsWithCoins))
				{
					chance.Add(ClickerConstants.Prize.Cash, m_prizePercents[CashPrize]);
				}
				if (tutorialManager.IsUnlocked(TutorialManager.Unlockable.PresentsWithShares))
				{
					chance.Add(ClickerConstants.Prize.Shares, m_prizePercents[SharesPrize]);
				}
				if (tutorialManager.IsUnlocked(TutorialManager.Unlockable.PresentsWithGold))
				{
					chance.Add(ClickerConstants.Prize.Gold, m_prizePercents[GoldPrize]);
				}
				prize = chance.GetRandom(ClickerConstants.Prize.Cash);
			}
			else
			{
				prize = ClickerConstants.Prize.Video; 
			}

		    // Without templates nothing is created and the location stays in the candidate list.
		    if (PresentTemplates != null && PresentTemplates.Length > 0 )
		    {
		        CreatePresent(objectController, prize);
		        objectControllers.Remove(objectController);
		    }
		}
	}

    /// <summary>
    /// Places one Cash present at the active purchased object, visible at once. Unlike Setup it
    /// ignores GamesActive and the unlock checks, but it still respects the sector cap.
    /// </summary>
    public void CreatePresentForNUF()
	{
		LevelupObjectController objectController = LevelUpObjectManager.Instance.GetActivePurchasedObjectController();

        var room = objectController.GetComponent<Room>();

        if (room == null)
        {
            Log.Warning("No room found", this.gameObject);
            return;
        }

        var sector = room.Sector;

        if (sector == null)
        {
            Log.Warning("No sector found", this.gameObject);
            return;
        }

        if (!m_sectorFairieCounters.ContainsKey(sector))
        {
            m_sectorFairieCounters.Add(sector, 0);
        }

        if (m_sectorFairieCounters[sector] >= m_maxSpawnPerArea)
        {
            return;
        }

        if (PresentTemplates != null && PresentTemplates.Length > 0 )
	    {
	        // immediate sets the delay to 0, so the present shows on its first update.
	        CreatePresent(objectController, ClickerConstants.Prize.Cash, true);
	    }
	}

	/// <summary>
	/// Builds one present. A Video prize always appears at once with reward 1, pushes the drone
	/// cooldown forward and saves. A prize whose reward is not positive, such as None, creates
	/// nothing. The location's Room and Sector must be non-null and the sector already keyed in
	/// m_sectorFairieCounters, as Setup and CreatePresentForNUF ensure.
	/// </summary>
	public void CreatePresent(LevelupObjectController presentLocation, ClickerConstants.Prize prize, bool immediate = false)
	{
		float prizeReward = 0f;
		switch (prize)
		{
			case ClickerConstants.Prize.Cash:
				prizeReward = m_prizeAmounts[CashPrize];
				break;
			case ClickerConstants.Prize.Shares:
				prizeReward = m_prizeAmounts[SharesPrize];
				break;
			case ClickerConstants.Prize.Gold:
				prizeReward = m_prizeAmounts[GoldPrize];
				break;
			case ClickerConstants.Prize.Video:
				prizeReward = 1f;
				
				immediate = true;
				
				// The cooldown starts when the drone is made, not when it is tapped.
				ClickerGameController.Instance.IVIDroneNextSeen = DateTime.Now.AddSeconds(m_IVIDroneCooldownSeconds);
				ClickerGameController.Instance.SaveData(false); // don't wait for the timer
				
				break;
		}

		if (prizeReward > 0f)
		{
			// create present and start timer
			float prizeTimer = immediate ? 0f : UnityEngine.Random.Range(m_minTime, m_maxTime);

			GameObject template = null;

			if (prize == ClickerConstants.Prize.Video)
			{
				template = IviTemplate;
			}
			else
			{
				template = PresentTemplates.GetRandom();
			}

			if (template == null)
			{
				Log.Error("Null template for present");
				return;
			}

			var present = Instantiate(template);
			var fairie = present.GetComponent<FairiePresent>();
			// Initialise places the present under its sector locator and hides it until prizeTimer
			// passes; it despawns m_waitTime seconds later.
			fairie.Initialise(this, presentLocation, prize, prizeReward, prizeTimer, m_waitTime);      
			
			// Adjust layer
			var sprites = present.GetComponentsInChildren<SpriteRenderer>(true);
			for (int i = 0; i < sprites.Length; ++i )
			{
				SpriteRenderer renderer = sprites[i];
				renderer.sortingOrder += m_spriteLayerOffset;
            }
            
            // Example: a first present with 3 sprites keeps its orders, the second is shifted by
            // 3, and the third by 3 plus the second's sprite count.
            m_spriteLayerOffset += sprites.Length;
            
            // guard layers from being excessive
            if (m_spriteLayerOffset > 200)
            {
				// After wrapping, later presents can share sorting orders with earlier ones.
				m_spriteLayerOffset = 0;
            }
            
			// Registers the present in all three tracking structures; RemovePresent undoes each.
			m_fairiePresents.Add(fairie);
		    m_objectsForPrizes.Add(presentLocation);
		    m_sectorFairieCounters[presentLocation.GetComponent<Room>().Sector]++;
        }
    }

	/// <summary>
	/// Spawns reward feedback from the particle template for the prize type. Its label is set to
	/// text, widened to fit, then nudged horizontally to stay on screen. Prize types with no
	/// template case do nothing.
	/// </summary>
	public void CreateParticles(Transform locator, Transform container, string text, ClickerConstants.Prize type)
	{
        GameObject particle = null;
		switch (type)
		{
			case ClickerConstants.Prize.Cash:
				particle = ParticleTemplates[CashPrize];
				break;
			case ClickerConstants.Prize.Shares:
				particle = ParticleTemplates[SharesPrize];
				break;
			case ClickerConstants.Prize.Gold:
				particle = ParticleTemplates[GoldPrize];
				break;
			case ClickerConstants.Prize.Video:
				particle = ParticleTemplates[VideoPrize];
                break;
			default:
				break;
		}
		
        if (particle != null)
		{
            GameObject particleInst = GameObject.Instantiate(particle);
            // The first parenting keeps local values, so the particle sits at the locator.
            // Reparenting with world position kept leaves it there but owned by the container.
            particleInst.transform.SetParent(locator, false);
			particleInst.transform.SetParent(container, true);
			particleInst.transform.localScale = Vector3.one;
		    Text particleText = particleInst.GetComponentInChildren<Text>(true);
            if (particleText != null)
            {
                particleText.text = text;
				// 16 units of padding on top of the text's own width.
				float width = particleText.preferredWidth + 16.0f;
                var size = particleText.rectTransform.sizeDelta;
                size.x = width;
                particleText.rectTransform.sizeDelta = size;

				Vector3[] corners = new Vector3[4];
                particleText.rectTransform.GetWorldCorners(corners);
                Vector2 bottomLeftOnScreen = RectTransformUtility.WorldToScreenPoint(particleText.canvas.worldCamera, corners[0]);
                // Left overflow shifts the label right by that amount; a corner at x = -30 moves
                // it 30 pixels right.
                if (bottomLeftOnScreen.x < 0)
                {
                    Vector3 textPosOnScreen = RectTransformUtility.WorldToScreenPoint(particleText.canvas.worldCamera, particleText.rectTransform.position);
                    textPosOnScreen.x -= bottomLeftOnScreen.x;
                    textPosOnScreen.z = corners[0].z;
                    particleText.rectTransform.position = particleText.canvas.worldCamera.ScreenToWorldPoint(textPosOnScreen);
                }
            	else
                {
                	Vector2 topRightOnScreen = RectTransformUtility.WorldToScreenPoint(particleText.canvas.worldCamera, corners[2]);
                	// Right overflow is only checked when there is no left overflow; it shifts the
                	// label left by however far the top-right corner passes Screen.width.
                	if (topRightOnScreen.x > Screen.width)
                    {
                    	Vector3 textPosOnScreen = RectTransformUtility.WorldToScreenPoint(particleText.canvas.worldCamera, particleText.rectTransform.position);
                    	textPosOnScreen.x += Screen.width - topRightOnScreen.x;
                    	textPosOnScreen.z = corners[2].z;
                    	particleText.rectTransform.position = particleText.canvas.worldCamera.ScreenToWorldPoint(textPosOnScreen);																
                    }
               	}              
        	}
		}     
    }

	/// <summary>
	/// Overwrites tuning fields from entries holding a Fairie name and a Value. Unknown names and
	/// entries missing either key leave fields untouched, and null input keeps every value. Each
	/// entry must be a Dictionary&lt;string, object&gt;; other entries become null through the as
	/// cast.
	/// </summary>
	public void LoadFromParse(List<object> gameData)
	{
        // put the look up table for our values
        if (gameData != null)
        {
            for (int i = 0; i < gameData.Count; ++i)
            {
                Dictionary<string, object> dict = gameData[i] as Dictionary<string, object>;
                if (dict.ContainsKey("Fairie") && dict.ContainsKey("Value"))
                {
                    string name = dict["Fairie"].ToString();
                    // Names are matched exactly and case-sensitively.
                    if (name.Equals("CashPrizePercent"))
                    {
                        m_prizePercents[CashPrize] = JSONTools.ReadFloat(dict["Value"]);
                    }
                    else if (name.Equals("SharePrizePercent"))
                    {
                        m_prizePercents[SharesPrize] = JSONTools.ReadFloat(dict["Value"]);
                    }
                    else if (name.Equals("GoldPrizePercent"))
                    {
                        m_prizePercents[GoldPrize] = JSONTools.ReadFloat(dict["Value"]);
                    }
					
                    else if (name.Equals("MinPrizeTime"))
                    {
                        m_minTime = JSONTools.ReadFloat(dict["Value"]);
                    }
                    else if (name.Equals("MaxPrizeTime"))
                    {
                        m_maxTime = JSONTools.ReadFloat(dict["Value"]);
                    }
                    else if (name.Equals("ClickTime"))
                    {
                        m_waitTime = JSONTools.ReadFloat(dict["Value"]);
                    }
                    else if (name.Equals("SpawnValuePerGame"))
                    {
                        m_spawnValuePerGame = JSONTools.ReadFloat(dict["Value"]);
                    }
                    else if (name.Equals("MaxSpawnedPerArea"))
                    {
                        // Read as an int, unlike the float tuning values.
                        m_maxSpawnPerArea = JSONTools.ReadInt(dict["Value"]);
                    }
					
                    else if (name.Equals("CashGranted"))
                    {
                        m_prizeAmounts[CashPrize] = JSONTools.ReadFloat(dict["Value"]);
                    }
                    else if (name.Equals("SharesGranted"))
                    {
                        m_prizeAmounts[SharesPrize] = JSONTools.ReadFloat(dict["Value"]);
                    }
                    else if (name.Equals("GoldGranted"))
                    {
                        m_prizeAmounts[GoldPrize] = JSONTools.ReadFloat(dict["Value"]);
					}
					
                    else if (name.Equals("IVIDroneCooldownSeconds"))
                    {
                        m_IVIDroneCooldownSeconds = JSONTools.ReadInt(dict["Value"]);
                    }
                    else if (name.Equals("IVIDroneMultiplierValue"))
                    {
                        m_IVIDroneMultiplierValue = JSONTools.ReadInt(dict["Value"]);
                    }
					else if (name.Equals("IVIDroneMultiplierDurationSeconds"))
					{
						m_IVIDroneMultiplierDurationSeconds = JSONTools.ReadInt(dict["Value"]);
					}
                }
            }
        }
    }
	
	/// <summary>
	/// Undoes what CreatePresent recorded; a null present does nothing.
	/// </summary>
	public void RemovePresent(FairiePresent present)
	{
		if (present != null)
		{ 
			if (present.ObjectForPrize != null)
			{
				m_objectsForPrizes.Remove(present.ObjectForPrize);
			}
			m_fairiePresents.Remove(present);
		    // Requires ObjectForPrize and its Room and Sector to be non-null, and the sector to
		    // have been counted by CreatePresent.
		    m_sectorFairieCounters[present.ObjectForPrize.GetComponent<Room>().Sector]--;
		}
	}

	/// <summary>
	/// The squash sound plays on every call, and the voice line plays when the counter exceeds a
	/// random 2, 3 or 4. The voice therefore plays on the 4th to 6th call, after which the counter
	/// restarts at 0.
	/// </summary>
	public void PlayFairieSound()
	{
	    SoundManager.Instance.PlaySoundType(ClickerSound.critterKill, 0.075f);
		if (m_fairieSoundCounter > UnityEngine.Random.Range(2, 5))
		{
		    SoundManager.Instance.PlaySoundType(ClickerSound.critterKillVox, 0.075f);
			m_fairieSoundCounter = 0;
		}
		else
		{
			++m_fairieSoundCounter;
		}
	}
}
