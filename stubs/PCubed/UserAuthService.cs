// Stand-in for the PCubed client's UserAuthService, an account linked to a user
// (the PCubed server is not on this machine).
namespace MelriLor.PCubed
{
	public class UserAuthService
	{
		public UserAuthService(string type, string id)
		{
			Type = type;
			ID = id;
		}

		/// <summary>
		/// "facebook" or "device".
		/// </summary>
		public string Type { get; }

		public string ID { get; }
	}
}
