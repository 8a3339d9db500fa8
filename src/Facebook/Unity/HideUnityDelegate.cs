namespace Facebook.Unity
{
    /// <summary>
    /// Hide unity delegate.
    /// </summary>
    /// <param name="isUnityShown">If set to <c>true</c> is unity shown.</param>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
