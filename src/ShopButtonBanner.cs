/*
 * Shows and animates a sale banner on a shop button while the store has active sales and the
 * button's disabled overlay is hidden. It refreshes on sale events and whenever the banner's
 * visibility falls out of step.
 */
using MelriLor;
using MelriLor.Core;
using MelriLor.Store;
using UnityEngine;

public class ShopButtonBanner : MonoBehaviour
{
	public GameObject OfferBanner;

	public DCToggle toggle;

	void Awake()
	{
		StoreManager.SaleEnabled += Refresh;
		StoreManager.SaleDisabled += Refresh;
	}

	void OnDestroy()
	{
		StoreManager.SaleEnabled -= Refresh;
		StoreManager.SaleDisabled -= Refresh;
	}

	void Start()
	{
		Refresh(null);
	}

	void Update()
	{
		Animation banner = OfferBanner.GetComponent<Animation>();

		if (banner != null && banner.isPlaying)
		{
			// Keeps the banner animation's time in step with the toggle's ready animation.
			banner[banner.clip.name].time = toggle.m_readyAnimation[toggle.m_readyAnimation.clip.name].time;
		}

		// Equal states mean the banner is stale: it is shown while disabled, or hidden while
		// enabled.
		if (toggle.m_DisabledOff.activeInHierarchy == OfferBanner.activeSelf)
		{
			Refresh(null);
		}
	}

	private void Refresh(SaleInformation sale)
	{
		var sales = Singleton<StoreManager>.Instance.ActiveSales;
		bool showBanner = sales.Count > 0 && !toggle.m_DisabledOff.activeInHierarchy;

		OfferBanner.SetActive(showBanner);

		// Only run the animation if we're not open (and not CTA'ed) and we have sales to show.
		bool animate = showBanner && !toggle.isOn && !toggle.CallToActionEnabled;
		Animation anim = OfferBanner.GetComponent<Animation>();
		if (animate)
		{
			anim.Play();
			Update();
		}
		else
		{
			anim.Stop();
		}
	}

	public void OnButtonsPressed()
	{
		Refresh(null);
	}
}
