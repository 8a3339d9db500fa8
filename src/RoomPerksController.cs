/*
 * Shows either the perks container or the all-purchased container, depending on whether every
 * upgrade is bought, refreshing when the object is enabled and whenever level-up data changes
 * while it is active.
 */
using UnityEngine;

public class RoomPerksController : MonoBehaviour
{
	public GameObject PerksContainer;
	public GameObject AllPerksPurchaseContainer;

    private void Awake()
    {
        LevelUpObjectManager.Instance.onDataUpdate += OnDataChanged;
    }

    private void OnEnable()
    {
        MusicManager.Instance.PlayMainTheme(true, false);

        Refresh();
    }

    private void OnDataChanged()
    {
        // Inactive objects skip the refresh; OnEnable refreshes them when they return.
        if (gameObject.activeInHierarchy)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        bool allPurchased = UpgradesManager.Instance.HasPurchasedAllUpgrades;

        if(PerksContainer != null)
        {
            PerksContainer.SetActive(!allPurchased);
        }

        if(AllPerksPurchaseContainer != null)
        {
            AllPerksPurchaseContainer.SetActive(allPurchased);
        }
    }
}
