namespace Facebook.Unity
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Graph result.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// List of results. Useful for success results for graph requests that use a list, for example /me/permissions
        /// </summary>
        /// <value>The result list.</value>
        IList<object> ResultList { get; }

        /// <summary>
        /// Texture for graph requests that return an image
        /// </summary>
        /// <value>The texture.</value>
        Texture2D Texture { get; }
    }
}
