namespace CymeVik.Common.Core.Enums
{
    /// <summary>
    /// Defines the status of data completion for variable group data in a project.
    /// </summary>
    public enum DataCompletionStatus
    {
        /// <summary>
        /// Explicit values are used because statuses may be stored. NotSet is 99, not 0, so
        /// default(DataCompletionStatus) is Incomplete.
        /// </summary>
        Incomplete = 0,
        Complete = 1,
        Unknown = 2,
        NotCollected = 3,
        NoDataAndIncomplete = 4,
        NoDataAndComplete = 5,
        NotSet = 99
    }
}
