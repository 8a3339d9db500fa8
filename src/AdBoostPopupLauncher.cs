/*
 * Popup launcher that opens its popup through the base launcher unchanged.
 */
using UnityEngine;

public class AdBoostPopupLauncher : PopupLauncher
{
	protected override void Open(Popup popup)
	{
		base.Open(popup);
	}
	
	public void OpenPopupWithPermission()
	{
		OpenPopup();
	}
}
