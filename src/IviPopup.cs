using UnityEngine;

/// <summary>
/// Offers the video drone's boost. Sits on an active holder so SingletonInstance registers it;
/// Popup is its hidden child.
/// </summary>
public class IviPopup : SingletonInstance<IviPopup>
{
	public Popup Popup;

	private IVIPresent m_present;

	public void SetIviPresent(IVIPresent present)
	{
		m_present = present;
	}

	public void ShowIviPopup()
	{
		Popup.OpenPopup();
	}

	public void OnWatchClicked()
	{
		IVIPresent present = m_present;
		present.OnVideoWatchStart();
		SingletonInstance<AdvertisingManager>.Instance.ShowVideo(watched =>
		{
			if (watched)
			{
				FairieManager fairieManager = FairieManager.Instance;
				AdBoostManager.Instance.SetExtraMultiplier(fairieManager.IVIDroneMultiplierValue, fairieManager.IVIDroneMultiplierDuration);
				present.ShowSuperchargerText = true;
				present.SetState(IVIState.Kill);
			}
			else
			{
				present.SetState(IVIState.Leaving);
			}
		});
		Popup.ClosePopup();
	}

	public void OnCloseClicked()
	{
		m_present.SetState(IVIState.Leaving);
		Popup.ClosePopup();
	}
}
