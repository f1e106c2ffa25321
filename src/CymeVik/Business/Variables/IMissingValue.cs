namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Describes a missing value.
    /// </summary>
    public interface IMissingValue
    {
        /// <summary>
        /// The VariableId of this MissingValue's parent Variable.
        /// </summary>
        int VariableId { get; }

        /// <summary>
        /// Gets the DisplayName.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the BeginValue.
        /// </summary>
        double BeginValue { get; }

        /// <summary>
        /// Gets the EndValue.
        /// </summary>
        double EndValue { get; }
    }
}
