namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// Mobile facebook callback handler.
    /// </summary>
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        /// <summary>
        /// App invite completion handler.
        /// </summary>
        /// <param name="message">Callback message.</param>
        void OnAppInviteComplete(string message);

        /// <summary>
        /// App link indexing completion handler.
        /// </summary>
        /// <param name="message">Callback message.</param>
        void OnFetchDeferredAppLinkComplete(string message);

        /// <summary>
        /// Facebook SDK access token refresh completion handler.
        /// </summary>
        /// <param name="message">Callback message.</param>
        void OnRefreshCurrentAccessTokenComplete(string message);
    }
}
