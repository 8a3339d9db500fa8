namespace Facebook.Unity.Mobile.Android
{
    /// <summary>
    /// Android java class.
    /// </summary>
    internal interface IAndroidJavaClass
    {
        /// <summary>
        /// Calls the static.
        /// </summary>
        /// <param name="methodName">Method name.</param>
        T CallStatic<T>(string methodName);

        /// <summary>
        /// Calls the static.
        /// </summary>
        /// <param name="methodName">Method name.</param>
        /// <param name="args">Arguments.</param>
        void CallStatic(string methodName, params object[] args);
    }
}
