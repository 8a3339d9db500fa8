// Stand-in for the PCubed client's forced-upgrade dialog, a native dialog with one button (the
// PCubed client library is not on this machine).
using UnityEngine;

namespace MelriLor.PCubed.AppIntegration
{
	/// <summary>
	/// Shows the handler's texts; its button opens the handler's URL.
	/// </summary>
	public class ForceUpgradeDialog
	{
		private readonly ForceUpgradeHandler m_handler;

		internal ForceUpgradeDialog(ForceUpgradeHandler handler)
		{
			m_handler = handler;
			Title = handler.Title;
			Body = handler.Body;
			Button = handler.Button;
		}

		public string Title { get; }

		public string Body { get; }

		public string Button { get; }

		/// <summary>
		/// The player's press of the dialog's button.
		/// </summary>
		public void Press()
		{
			Application.OpenURL(m_handler.URL);
		}
	}
}
