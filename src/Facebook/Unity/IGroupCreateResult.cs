namespace Facebook.Unity
{
    /// <summary>
    /// Group create result. In addition to the standard IResult properties, the following are returned
    /// when a group has been successfully created
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// The Id for the created group
        /// </summary>
        /// <value>The group identifier.</value>
        string GroupId { get; }
    }
}
