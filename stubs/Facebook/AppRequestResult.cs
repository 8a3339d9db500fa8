// Stand-in for the Facebook SDK's AppRequestResult (the SDK is not on this machine).
using System.Collections.Generic;

namespace Facebook.Unity
{
	internal class AppRequestResult : ResultBase, IAppRequestResult
	{
		public AppRequestResult(string requestId, List<string> to)
			: base(RequestDictionary(requestId, to))
		{
			RequestID = requestId;
			To = to;
		}

		public string RequestID { get; }

		public IEnumerable<string> To { get; }

		private static Dictionary<string, object> RequestDictionary(string requestId, List<string> to)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result["request"] = requestId;
			result["to"] = string.Join(",", to);
			return result;
		}
	}
}
