using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Facebook.MiniJSON;

/// <summary>
/// Owns the player's currencies and lifetime counters, pays the rooms' income into cash each frame,
/// loads the game data and the saved profile at start, and writes the profile (one JSON file under
/// Application.persistentDataPath).
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class ClickerGameController : MonoBehaviour
{
	public enum GameState
	{
		Main,
		Wheel,
		Doomsday
	}

	private const string ProfileFileName = "profile.json";

	private static ClickerGameController s_instance;

	public ClickerUIController _clickerUIController;
	public ArrowSelector arrowSelector;

	/// <summary>
	/// Seconds between ticks of the save timer; SaveData(true) writes at the next tick.
	/// </summary>
	public float SaveInterval = 5f;

	/// <summary>
	/// Raised by the cloud save, which is left out of the build, so nothing raises it.
	/// </summary>
	public static event Action RefreshGameStateFromServerEvent;
	public static event Action<double> GoldChangedEvent;

	private float m_saveTimer;
	private bool m_saveDue;
	private GameState m_state;

	public static ClickerGameController Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<ClickerGameController>();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Swiping pages the screens only in the Main state.
	/// </summary>
	public GameState State
	{
		get { return m_state; }
		set
		{
			m_state = value;
			SwipeGesture.SwipeEnabled = value == GameState.Main;
		}
	}

	public double CurrentCashTotal { get; set; }
	public double CurrentGoldTotal { get; set; }
	public double LifeTimeEarnings { get; set; }
	public int LifeTimeResets { get; set; }
	public DateTime IVIDroneNextSeen { get; set; }
	public bool HasFreeFairyGold { get; set; }

	private static string ProfilePath
	{
		get { return Path.Combine(Application.persistentDataPath, ProfileFileName); }
	}

	private void Start()
	{
		State = GameState.Main;
		LoadGameData();
		LoadProfile();
		FairieManager.Instance.StartFairieMode();
	}

	private void Update()
	{
		FairieManager.Instance.GamesActive = LevelUpObjectManager.Instance.GamesUnlocked;
		AddCash(LevelUpObjectManager.Instance.TotalValuePerSecondForAllGames() * Time.deltaTime, false);

		m_saveTimer += Time.deltaTime;
		if (m_saveTimer >= SaveInterval)
		{
			m_saveTimer = 0f;
			if (m_saveDue)
			{
				WriteProfile();
			}
		}
	}

	public void AddCash(double cash, bool applyBoost)
	{
		if (applyBoost)
		{
			cash *= AdBoostManager.Instance.CurrentMultiplier * AdBoostManager.Instance.ExtraMultiplier;
		}
		CurrentCashTotal += cash;
		LifeTimeEarnings += cash;
	}

	public void AddGold(double gold)
	{
		CurrentGoldTotal += gold;
		RaiseGoldChanged();
	}

	private void RaiseGoldChanged()
	{
		if (GoldChangedEvent != null)
		{
			GoldChangedEvent(CurrentGoldTotal);
		}
	}

	/// <summary>
	/// The doomsday: pending investors are awarded, and the cash and the room upgrades bought with
	/// it start again from nothing.
	/// </summary>
	public void SharesSold()
	{
		InvestorManager.Instance.AwardInvestors();
		LifeTimeResets++;
		CurrentCashTotal = 0;
		UpgradesManager.Instance.listController.ResetListCells(false);
		LevelUpObjectManager.Instance.ForceCellUpdates();
		OddballManager.Instance.UpdateUserState();
		SaveData(false);
	}

	/// <summary>
	/// An income upgrade counts in the income of its topic's rooms once bought
	/// (LevelupObjectController.IncomePerSecond): the rooms recompute.
	/// </summary>
	public void UpgradePurchased(IListItem upgrade, bool prePurchased)
	{
		if (upgrade.UpgradeType == ClickerConstants.UpgradeType.InvestorBonus)
		{
			InvestorManager.Instance.UpgradeInvestorBonus(upgrade);
		}
		else
		{
			LevelUpObjectManager.Instance.ForceCellUpdates();
		}

		if (!prePurchased)
		{
			UpgradesManager.Instance.NotifyUpgradePurchased(upgrade);
			SaveData();
		}
	}

	public void SaveData(bool waitForTimer = true)
	{
		if (waitForTimer)
		{
			m_saveDue = true;
		}
		else
		{
			WriteProfile();
		}
	}

	private void LoadGameData()
	{
		TextAsset asset = Resources.Load("GameData") as TextAsset;
		Dictionary<string, object> data = Json.Deserialize(asset.text) as Dictionary<string, object>;

		InvestorManager.Instance.Setup(data["Investors"] as List<object>);
		UpgradesManager.Instance.Setup(data["Upgrades"] as List<object>);
		ShopManager.Instance.Setup(data["Shop"] as List<object>);
		FairieManager.Instance.LoadFromParse(data["Fairies"] as List<object>);
		OddballManager.Instance.SetupOddballData(data["Oddballs"] as List<object>);
		OddballManager.Instance.SetupOddballSettings(data["OddballSettings"] as List<object>);
		FriendCapsuleManager.Instance.Setup(data["FriendCapsules"] as List<object>);
	}

	private void LoadProfile()
	{
		Dictionary<string, object> profile = null;
		if (File.Exists(ProfilePath))
		{
			profile = Json.Deserialize(File.ReadAllText(ProfilePath)) as Dictionary<string, object>;
		}

		if (profile == null || profile.Count == 0)
		{
			InvestorManager.Instance.HardReset();
			return;
		}

		object value;
		if (profile.TryGetValue("CurrentCashTotal", out value))
		{
			CurrentCashTotal = JSONTools.ReadDouble(value);
		}
		if (profile.TryGetValue("CurrentGoldTotal", out value))
		{
			CurrentGoldTotal = JSONTools.ReadDouble(value);
			// Gold displays woke before the load and show the old total until told.
			RaiseGoldChanged();
		}
		if (profile.TryGetValue("LifeTimeEarnings", out value))
		{
			LifeTimeEarnings = JSONTools.ReadDouble(value);
		}
		if (profile.TryGetValue("LifeTimeResets", out value))
		{
			LifeTimeResets = JSONTools.ReadInt(value);
		}
		if (profile.TryGetValue("IVIDroneNextSeen", out value))
		{
			IVIDroneNextSeen = DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}
		if (profile.TryGetValue("HasFreeFairyGold", out value))
		{
			HasFreeFairyGold = Convert.ToBoolean(value);
		}

		InvestorManager.Instance.Reset();
		if (profile.TryGetValue("InvestorData", out value))
		{
			InvestorManager.Instance.FromDictionary(value as Dictionary<string, object>);
		}
		if (profile.TryGetValue("OddballData", out value))
		{
			OddballManager.Instance.FromDictionary(value as Dictionary<string, object>);
		}
		if (profile.TryGetValue("FriendCapsuleData", out value))
		{
			FriendCapsuleManager.Instance.FromDictionary(value as Dictionary<string, object>);
		}
		if (profile.TryGetValue("HasSpunWheelOnce", out value))
		{
			AdBoostManager.Instance.HasSpunWheelOnce = Convert.ToBoolean(value);
		}
		LoadUpgrades(profile, "RoomUpgrades", UpgradesManager.Instance.listController);
		LoadUpgrades(profile, "ShopItems", ShopManager.Instance.listController);
	}

	/// <summary>
	/// The bought items of the list are applied again.
	/// </summary>
	private void LoadUpgrades(Dictionary<string, object> profile, string key, DCListController list)
	{
		object value;
		if (profile.TryGetValue(key, out value))
		{
			list.FromDictionary(value as Dictionary<string, object>);
			foreach (DCListItem item in list.ListItems)
			{
				if (item.IsPurchased)
				{
					UpgradePurchased(item, true);
				}
			}
		}
	}

	private void WriteProfile()
	{
		m_saveDue = false;

		Dictionary<string, object> profile = new Dictionary<string, object>();
		profile.Add("CurrentCashTotal", CurrentCashTotal);
		profile.Add("CurrentGoldTotal", CurrentGoldTotal);
		profile.Add("LifeTimeEarnings", LifeTimeEarnings);
		profile.Add("LifeTimeResets", LifeTimeResets);
		// Round-trip text keeps the ticks and the kind, which a JSON number could not hold exactly.
		profile.Add("IVIDroneNextSeen", IVIDroneNextSeen.ToString("o", CultureInfo.InvariantCulture));
		profile.Add("HasFreeFairyGold", HasFreeFairyGold);
		profile.Add("InvestorData", InvestorManager.Instance.ToDictionary());
		profile.Add("OddballData", OddballManager.Instance.ToDictionary());
		profile.Add("FriendCapsuleData", FriendCapsuleManager.Instance.ToDictionary());
		profile.Add("HasSpunWheelOnce", AdBoostManager.Instance.HasSpunWheelOnce);
		profile.Add("RoomUpgrades", UpgradesManager.Instance.listController.ToDictionary());
		profile.Add("ShopItems", ShopManager.Instance.listController.ToDictionary());

		File.WriteAllText(ProfilePath, Json.Serialize(profile));
	}
}
