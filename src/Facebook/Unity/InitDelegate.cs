namespace Facebook.Unity
{
    /// <summary>
    /// This delegate is called after all Facebook initialization has been done.
    /// </summary>
    public delegate void InitDelegate();
}
