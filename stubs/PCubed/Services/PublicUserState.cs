// Stand-in for the PCubed client's PublicUserState (the PCubed server is not on this machine).
namespace MelriLor.PCubed.Services
{
	public class PublicUserState
	{
		public PublicUserState(long userId, string state)
		{
			UserID = userId;
			State = state;
		}

		public long UserID { get; }

		/// <summary>
		/// The JSON text the user stored.
		/// </summary>
		public string State { get; }
	}
}
