namespace Facebook.Unity
{
    /// <summary>
    /// OG action type.
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// The kinds of action an app request can be tagged with.
        /// </summary>
        SEND,
        ASKFOR,
        TURN
    }
}
