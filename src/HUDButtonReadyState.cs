/*
 * Every half second, decides whether a HUD button shows its ready state, using the rule picked by
 * ReadyType, and writes the result to the DCToggle. Buying an upgrade adds WaitTime to the timer,
 * so the next frame re-checks at once.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(DCToggle))]
public class HUDButtonReadyState : MonoBehaviour {
	public enum ReadyTypes {
		AdBoost,
		RoomUpgrades,
		Mutants,
		GoldBoosts
	}


	private const float WaitTime = 0.5f;

	public ReadyTypes ReadyType;

	private DCToggle m_button;
	private float m_timer;


	private void Start() {
		m_button = GetComponent<DCToggle>();

		UpgradesManager.Instance.OnUpgradePurchased += OnUpgradePurchased;
	}

	private void OnUpgradePurchased(IListItem upgrade) {
		m_timer += WaitTime;
	}

	private void Update() {
		m_timer += Time.deltaTime;
		if(m_timer < WaitTime) {
			return;
		}
		m_timer = 0;

		// Starts from the toggle's current value, so a type with no case here leaves it unchanged.
		bool ready = m_button.ReadyEnabled;
		switch(ReadyType) {
			case ReadyTypes.AdBoost:
				// Ready only when no ad boost is active (multiplier 1) and a video is available.
				ready = AdBoostManager.Instance.CurrentMultiplier == 1 && SingletonInstance<AdvertisingManager>.Instance.VideoAvailable;
				break;
			case ReadyTypes.RoomUpgrades:
				ready = IsAnyPurchasable(UpgradesManager.Instance.listController.ListItems, ClickerGameController.Instance.CurrentCashTotal);
				break;
			case ReadyTypes.Mutants:
				InvestorManager investorManager = InvestorManager.Instance;
				// Ready when a restart would gain at least one mutant and at least a quarter of
				// the current total, such as 30 gained against 100 held. It is also ready when any
				// investor can be bought.
				ready = investorManager.InvestorsGainedOnRestart >= 1.0 && investorManager.InvestorsGainedOnRestart >= investorManager.CurrentInvestorTotal / 4.0;
				ready |= IsAnyInvestorPurchasable(investorManager.listController.Items, investorManager.CurrentInvestorTotal);
				break;
			case ReadyTypes.GoldBoosts:
				ready = IsAnyPurchasable(ShopManager.Instance.listController.Items, ClickerGameController.Instance.CurrentGoldTotal);
				break;
		}
		m_button.ReadyEnabled = ready;
	}

	private bool IsAnyPurchasable(List<DCListItem> items, double currency) {
		if(items == null || items.Count == 0) {
			return false;
		}

		foreach(DCListItem item in items) {
			if(!item.IsPurchased && item.Price <= currency) {
				return true;
			}
		}
		return false;
	}

	private bool IsAnyPurchasable(List<IListItem> items, double currency) {
		if(items == null || items.Count == 0) {
			return false;
		}

		foreach(IListItem item in items) {
			if(!item.IsPurchased && item.Price <= currency) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each item is cast to DCInvestorObjectController, so the list must hold only that type. Both
	/// LockedPrice and Price must be within the mutant total.
	/// </summary>
	private bool IsAnyInvestorPurchasable(List<IListItem> items, double currency) {
		if(items == null || items.Count == 0) {
			return false;
		}

		foreach(IListItem item in items) {
			DCInvestorObjectController investorObject = (DCInvestorObjectController)item;
			if(!investorObject.IsPurchased && investorObject.LockedPrice <= currency && investorObject.Price <= currency) {
				return true;
			}
		}
		return false;
	}
}
