// Stand-in for the Facebook SDK's FB entry point, answering from an in-memory sign-in service
// (the SDK and Facebook are not on this machine).
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		private static readonly Regex m_pictureQuery = new Regex("^/?([^/?]+)/picture$");
		private static long m_lastRequestId;

		/// <summary>
		/// Host setting: the Facebook account signed in on the device; null makes login fail.
		/// </summary>
		public static string DeviceAccountId;

		/// <summary>
		/// Host setting: the Facebook ids of that account's friends, whom app requests go to.
		/// </summary>
		public static List<string> Friends = new List<string>();

		/// <summary>
		/// Every app request sent, in order.
		/// </summary>
		public static List<IAppRequestResult> AppRequests = new List<IAppRequestResult>();

		/// <summary>
		/// Nothing to ready: the sign-in service is in memory.
		/// </summary>
		public static void Init()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LoginResult result;
			if (DeviceAccountId == null)
			{
				result = new LoginResult("No Facebook account is signed in on this device.");
			}
			else
			{
				AccessToken token = new AccessToken(FacebookSignIn.Issue(DeviceAccountId), DeviceAccountId);
				result = new LoginResult(token, permissions);
			}

			if (callback != null)
			{
				callback(result);
			}
		}

		/// <summary>
		/// Answers "/{id}/picture" with a blank 50x50 texture; other queries with an error.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			GraphResult result;
			if (method == HttpMethod.GET && m_pictureQuery.IsMatch(query))
			{
				result = new GraphResult(new Texture2D(50, 50));
			}
			else
			{
				result = new GraphResult("Unsupported Graph API request: " + method + " " + query);
			}

			if (callback != null)
			{
				callback(result);
			}
		}

		/// <summary>
		/// Sends the request to the first maxRecipients of Friends (all when null) not in excludeIds.
		/// </summary>
		public static void AppRequest(string message, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			HashSet<string> excluded = excludeIds != null ? new HashSet<string>(excludeIds) : new HashSet<string>();
			List<string> to = new List<string>();
			foreach (string friend in Friends)
			{
				if (maxRecipients.HasValue && to.Count >= maxRecipients.Value)
				{
					break;
				}
				if (!excluded.Contains(friend))
				{
					to.Add(friend);
				}
			}

			m_lastRequestId++;
			AppRequestResult result = new AppRequestResult(m_lastRequestId.ToString(CultureInfo.InvariantCulture), to);
			AppRequests.Add(result);

			if (callback != null)
			{
				callback(result);
			}
		}
	}
}
