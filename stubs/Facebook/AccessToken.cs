// Stand-in for the Facebook SDK's AccessToken (the SDK is not on this machine).
namespace Facebook.Unity
{
	public class AccessToken
	{
		public AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		public string TokenString { get; }

		public string UserId { get; }
	}
}
