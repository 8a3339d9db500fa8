// Stand-in for the PCubed client's ForceUpgradeHandler, the texts of the forced-upgrade dialog
// (the PCubed client library is not on this machine).
namespace MelriLor.PCubed.AppIntegration
{
	public abstract class ForceUpgradeHandler
	{
		public abstract string Title { get; }

		public abstract string Body { get; }

		public abstract string Button { get; }

		public abstract string URL { get; }
	}
}
