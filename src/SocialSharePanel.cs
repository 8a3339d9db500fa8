/*
 * Preview panel for a doomsday share. Populate stores the apocalypse asset and index, picks a
 * random environment, builds the count texts and shows the sprite layers. Share hands the same
 * data to SocialShareManager for capture, reports the share and closes the panel.
 */
using System.Collections.Generic;
using MelriLor.Core;
using UnityEngine;
using UnityEngine.UI;

public class SocialSharePanel : MonoBehaviour
{
    public Text DoomsdayCountText;
    public Text MutantCountText;
    public Image BackgroundLayer;
    public Image ApocalypseBehindLayer;
    public Image EnvironmentLayer;
    public Image ApocalypseLayer;

    public List<SocialShareData> Environments;
	
	private SocialShareData m_apocalypseData;
	private SocialShareData m_environmentData;
	
	private int m_apocalypseIndex;
	
	private string m_doomsdayText;
	private string m_mutantText;
	
	private void Awake()
	{
		// Text is rebuilt whenever localization reloads so the preview follows language changes.
		LocalizationManager.Instance.onLocalizationLoaded += this.RefreshText;
	}

	private void OnDestroy()
	{
		// The manager may already be gone during teardown, so the unsubscribe is guarded.
		if (LocalizationManager.Instance != null)
		{
			LocalizationManager.Instance.onLocalizationLoaded -= this.RefreshText;
		}
	}

	private void RefreshText()
	{
		// With the fallback template and 1234 lifetime resets, N0 gives "Doomsday #1,234" in a
		// culture that uses comma separators.
		m_doomsdayText = string.Format(LocalizationManager.Instance.GetLocalizedText("Social_Doomsdays", "Doomsday #{0}"), ClickerGameController.Instance.LifeTimeResets.ToString("N0"));
		m_mutantText = string.Format(LocalizationManager.Instance.GetLocalizedText("Social_Mutants", "{0} Mutants!"), 
			ClickerHelpers.PrettyPrintDoubleWithLabelStrippingZeros(InvestorManager.Instance.LifeTimeInvestorsEarned));
		
		DoomsdayCountText.text = m_doomsdayText;
		MutantCountText.text = m_mutantText;
	}
	
    public void Populate(DoomsdayScreenController.DoomsdayData data)
    {
		m_apocalypseData = data.ShareData;
		m_apocalypseIndex = data.Index;
		
		// A new random environment is chosen on each Populate, and Share reuses it so the capture
		// matches the preview.
		m_environmentData = Environments.GetRandom();
		
		RefreshText();

        // Generate image layers
        BackgroundLayer.sprite = m_apocalypseData.BackgroundLayer;
        EnvironmentLayer.sprite = m_environmentData.EnvironmentLayer;

        ApocalypseBehindLayer.sprite = m_apocalypseData.BehindApocalypseLayer;
        ApocalypseLayer.sprite = m_apocalypseData.ApocalypseLayer;

        BackgroundLayer.enabled = (BackgroundLayer.sprite != null);
        EnvironmentLayer.enabled = (EnvironmentLayer.sprite != null);
        ApocalypseBehindLayer.enabled = (ApocalypseBehindLayer.sprite != null);
        ApocalypseLayer.enabled = (ApocalypseLayer.sprite != null);
    }

    public void Share()
    {
		SocialShareManager.Instance.DoSocialScreenshot(m_apocalypseData, m_environmentData, m_doomsdayText, m_mutantText);
		
		ClickerAnalytics.Instance.ReportSocialShare(m_apocalypseIndex, "UNKNOWN");
		
		// Requires a DoomsdayScreenController on this object or on a parent.
		GetComponentInParent<DoomsdayScreenController>().CloseSharePanel();
    }
}
