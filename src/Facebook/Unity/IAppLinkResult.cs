/*
 * Extends the standard IResult fields with an app link's URL, target URL, ref value and a
 * dictionary of extras.
 */
namespace Facebook.Unity
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// App link result
    /// https://developers.facebook.com/docs/applinks/unity
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        string Url { get; }

        string TargetUrl { get; }

        string Ref { get; }

        IDictionary<string, object> Extras { get; }
    }
}
