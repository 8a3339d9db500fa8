// Stand-in for the Facebook SDK's LoginResult (the SDK is not on this machine).
using System.Collections.Generic;

namespace Facebook.Unity
{
	internal class LoginResult : ResultBase, ILoginResult
	{
		public LoginResult(AccessToken accessToken, IEnumerable<string> permissions)
			: base(TokenDictionary(accessToken, permissions))
		{
			AccessToken = accessToken;
		}

		public LoginResult(string error)
			: base(ErrorDictionary(error))
		{
		}

		public AccessToken AccessToken { get; }

		private static Dictionary<string, object> TokenDictionary(AccessToken accessToken, IEnumerable<string> permissions)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result["access_token"] = accessToken.TokenString;
			result["user_id"] = accessToken.UserId;
			result["permissions"] = permissions != null ? string.Join(",", permissions) : string.Empty;
			return result;
		}
	}
}
