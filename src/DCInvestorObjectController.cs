/*
 * Drives one investor upgrade row that is paid for with InvestorManager's investor total. The row
 * unlocks once the total reaches four times the price, and the buy button is enabled when the
 * total covers the price and the row is unlocked. Update refreshes both of these every frame. The
 * purchased flag and upgrade index are saved in a sub-dictionary stored under ObjectId.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DCInvestorObjectController : DCListObjectController {

	[Header("INVESTOR")]
    public GameObject Locked;
    public GameObject Unlocked;
    public Text LockedCost;


    // OVERRIDES

    public override bool IsPurchaseable {
        get {

            // For a non-negative Price, IsUnlocked already implies the first test: at Price 100,
            // buying needs a total of at least 400.
            return (InvestorManager.Instance.CurrentInvestorTotal >= Price) && IsUnlocked;
        }
        // The button is touched only when the value changes.
        set {
            if (value != m_isPurchaseable) {
                ShowPurchaseableImage(value);
            }
            m_isPurchaseable = value;
        }
    }

    public bool IsUnlocked {
        get {
            return (InvestorManager.Instance.CurrentInvestorTotal >= LockedPrice);    
        }
    }

    /// <summary>
    /// Price 250 unlocks at a total of 1000.
    /// </summary>
    public double LockedPrice {
        get {
            return Price * 4;
        }
    }

    #region SET OVERRIDES

    /// <summary>
    /// After the base setup, the locked label shows the unlock price with no decimals.
    /// </summary>
    public override void SetData(Dictionary<string, object> data) {
        base.SetData(data);

        // Format price
        ClickerHelpers.PrettyPrintDoubleWithLabelStrippingZeros(LockedPrice, LockedCost, 0, false);

    }

    public override void SetData(DCListItem data) {
        base.SetData(data);

        // Format price
        ClickerHelpers.PrettyPrintDoubleWithLabelStrippingZeros(LockedPrice, LockedCost, 0, false);

    }

    public override void Refresh() {
        base.Refresh();

        // Format price
        ClickerHelpers.PrettyPrintDoubleWithLabelStrippingZeros(LockedPrice, LockedCost, 0, false);
    }


    #endregion

    #region OVERRIDES

    /// <summary>
    /// Runs each frame, so the rows follow the investor total as it changes.
    /// </summary>
    public override void Update() {

        // Show locked or unlocked state
        Locked.gameObject.SetActive(!IsUnlocked);
        Unlocked.gameObject.SetActive(IsUnlocked);

        // Show whether we can buy or not
        ShowPurchaseableImage(IsPurchaseable);
    }

    public override bool UpdatePurchaseable() {
        return IsPurchaseable;
    }

	/// <summary>
	/// Looks the sprite up in the InvestorImageDatabase on the parent by its "Image" name; an
	/// unknown name leaves the sprite unchanged.
	/// </summary>
	protected override void LoadImage(Dictionary<string, object> data) 
	{
		if (data != null && data.ContainsKey("Image")) 
		{
			string imageName = data["Image"].ToString();
			if (IconImage != null) 
			{
				// get investor data
				InvestorImageDatabase imageDatabase = transform.parent.GetComponent<InvestorImageDatabase>();

                if (imageDatabase != null && imageDatabase.Sprites.ContainsKey(imageName)) {
                    IconImage.sprite = imageDatabase.Sprites[imageName];
                }
			}
		}
	}

	protected override void LoadImage(DCListItem data) 
	{
        if (data != null && IconImage != null) 
		{
			// get investor data
			InvestorImageDatabase imageDatabase = transform.parent.GetComponent<InvestorImageDatabase>();

            if (imageDatabase != null && imageDatabase.Sprites.ContainsKey(data.Image)) 
			{
				IconImage.sprite = imageDatabase.Sprites[data.Image];
            }
        }
    }

    #endregion

    #region COLLECTION IMPLEMENTATION

    /// <summary>
    /// The spend is reported only when InvestorManager actually removed the investors.
    /// </summary>
    public override bool AttemptPurchase() 
	{
		bool purchase = InvestorManager.Instance.RemoveInvestors(Price);
		if (purchase) 
		{
			ClickerAnalytics.Instance.ReportCurrencySpent(Price, ObjectId, "Mutants");
		}
		return purchase;		
    }

    protected override void ApplyUpgrade() 
	{
		InvestorManager.Instance.InvestorUpgradePurchased(this, false);		
    }

    #endregion

    #region UI

    void ShowPurchaseableImage(bool show) {
        if (PurchaseButton != null) {
            PurchaseButton.interactable = show;
        }
    }

    #endregion

    #region SAVING

    /// <summary>
    /// Stores the data nested under ObjectId. Dictionary.Add throws if data already holds that key.
    /// </summary>
    public override void ToDictionary (Dictionary<string, object> data)
	{
		Dictionary<string, object> subData = new Dictionary<string, object> ();
		subData.Add ("IsPurchased", IsPurchased);

		subData.Add ("UpgradeIndex", m_upgradeIndex);
		data.Add (ObjectId, subData);
	}

	public override void FromDictionary (Dictionary<string, object> data)
	{
		object value = null;
		if (data.TryGetValue ("IsPurchased", out value)) {
			IsPurchased = System.Convert.ToBoolean (value);
		}

		if (data.TryGetValue ("UpgradeIndex", out value)) {
			// The value must be boxed as a long, as JSON integers are; any other boxed type makes
			// the cast throw.
			m_upgradeIndex = (int)(long)value;
		}
	}

    #endregion

}
