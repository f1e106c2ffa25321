using System;

/// <summary>
/// Passes parameters between the form controls.
/// </summary>
public class IncludeMissingValueChangedEventArgs : EventArgs
{
    /// <summary>
    /// Gets or sets whether to include the missing value.
    /// </summary>
    public bool IncludeMissingValues { get; private set; }

    /// <summary>
    /// Gets or sets the output variable ID.
    /// </summary>
    public int OutputVariableId { get; private set; }

    /// <summary>
    /// Constructs this data object.
    /// </summary>
    /// <param name="outputVariableId">The variable ID to check.</param>
    /// <param name="includeMissingValues">Whether to include missing values.</param>
    public IncludeMissingValueChangedEventArgs(int outputVariableId, bool includeMissingValues)
    {
        // The setters are private, so both values are fixed here and handlers cannot change them.
        this.OutputVariableId = outputVariableId;
        this.IncludeMissingValues = includeMissingValues;
    }
}
