namespace Facebook.Unity
{
    /// <summary>
    /// Delegate for Facebook operations.
    /// </summary>
    /// <param name="result">Result.</param>
    /// <typeparam name="T">The result type parameter.</typeparam>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
