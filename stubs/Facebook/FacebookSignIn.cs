// Stand-in for Facebook's sign-in service: issues access tokens and verifies them (in memory).
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	internal static class FacebookSignIn
	{
		private static readonly Dictionary<string, string> m_accountsByToken = new Dictionary<string, string>();

		public static string Issue(string accountId)
		{
			string token = Guid.NewGuid().ToString("N");
			m_accountsByToken[token] = accountId;
			return token;
		}

		/// <summary>
		/// The Facebook id the token was issued for, or null for a token this service never issued.
		/// </summary>
		public static string Verify(string token)
		{
			string accountId;
			if (token != null && m_accountsByToken.TryGetValue(token, out accountId))
			{
				return accountId;
			}
			return null;
		}
	}
}
