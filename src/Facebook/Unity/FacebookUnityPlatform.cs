namespace Facebook.Unity
{
    /// <summary>
    /// Facebook unity player minimum OSes.
    /// </summary>
    public enum FacebookUnityPlatform
    {
        /// <summary>
        /// The world.
        /// </summary>
        Unknown,
        
        /// <summary>
        /// Android.
        /// </summary>
        Android,
        
        /// <summary>
        /// iOS.
        /// </summary>
        IOS,
        
        /// <summary>
        /// WebGL.
        /// </summary>
        WebGL,
        
        /// <summary>
        /// WebPlayer.
        /// </summary>
        WebPlayer
    }
}
