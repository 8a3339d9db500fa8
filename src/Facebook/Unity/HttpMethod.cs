namespace Facebook.Unity
{
    /// <summary>
    /// Graph API request method enumerator.
    /// https://developers.facebook.com/docs/reference/api/request_format/
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// The request verbs a Graph API call can be sent with.
        /// </summary>
        GET,
        POST,
        DELETE,
    }
}
