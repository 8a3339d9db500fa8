namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Result.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets the error in case of failure.
        /// </summary>
        /// <value>The error.</value>
        string Error { get; }

        /// <summary>
        /// Gets the results returned as a dictionary.
        /// </summary>
        /// <value>The results dictionary.</value>
        IDictionary<string, object> ResultDictionary { get; }

        /// <summary>
        /// Gets the raw JSON result string.
        /// </summary>
        /// <value>The raw result.</value>
        string RawResult { get; }

        /// <summary>
        /// Mark whether the operation was/wasn't cancelled.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        bool Cancelled { get; }
    }
}
