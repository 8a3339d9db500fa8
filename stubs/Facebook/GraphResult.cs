// Stand-in for the Facebook SDK's GraphResult (the SDK is not on this machine).
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	internal class GraphResult : ResultBase, IGraphResult
	{
		public GraphResult(Texture2D texture)
			: base(new Dictionary<string, object>())
		{
			Texture = texture;
		}

		public GraphResult(string error)
			: base(ErrorDictionary(error))
		{
		}

		/// <summary>
		/// The "data" list of the answer, for queries that answer a list; otherwise null.
		/// </summary>
		public IList<object> ResultList
		{
			get
			{
				object data;
				ResultDictionary.TryGetValue("data", out data);
				return data as IList<object>;
			}
		}

		public Texture2D Texture { get; }
	}
}
