/*
 * Supplies localized title, body and button text with English fallbacks, plus a fixed link, for
 * the forced-upgrade dialog.
 */
using MelriLor.Core.Services;
using MelriLor.PCubed.AppIntegration;

public class TIRForcedUpgradeHandler : ForceUpgradeHandler
{
	public override string Title
	{
		// The text is looked up on every read, so it follows the current language.
		get { return LocalizationManager.Instance.GetLocalizedText("Dialog_Force_Update_Title", "Upgrade Required"); }
	}
	
	public override string Body
	{
		get { return LocalizationManager.Instance.GetLocalizedText("Dialog_Force_Update_Body", "You must upgrade this app to a new version."); }
	}
	
	public override string Button
	{
		get { return LocalizationManager.Instance.GetLocalizedText("Dialog_Force_Update_Button", "Proceed"); }
	}
	
	public const string ForceUpgradeLink = "http://upgrade.example/play/DC";
	public override string URL
	{
		get { return ForceUpgradeLink; }
	}
}
