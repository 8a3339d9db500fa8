// Stand-in for the Facebook SDK's ResultBase, the common part of its results (the SDK is not on this machine).
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
	internal abstract class ResultBase : IResult
	{
		/// <summary>
		/// The dictionary is the answer as the SDK parses it: "error" holds the error text and
		/// "cancelled" a bool.
		/// </summary>
		protected ResultBase(Dictionary<string, object> result)
		{
			ResultDictionary = result;
			RawResult = Json.Serialize(result);

			object value;
			if (result.TryGetValue("error", out value))
			{
				Error = value as string;
			}
			if (result.TryGetValue("cancelled", out value) && value is bool)
			{
				Cancelled = (bool)value;
			}
		}

		public string Error { get; }

		public IDictionary<string, object> ResultDictionary { get; }

		public string RawResult { get; }

		public bool Cancelled { get; }

		protected static Dictionary<string, object> ErrorDictionary(string error)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result["error"] = error;
			return result;
		}
	}
}
