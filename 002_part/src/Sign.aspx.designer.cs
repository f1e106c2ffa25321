/// <summary>
/// VariableGroups_Sign class.
/// </summary>
public partial class VariableGroups_Sign {
}

/// <summary>
/// VariableGroups_Sign class.
/// </summary>
public partial class VariableGroups_Sign {
    
    /// <summary>
    /// DataCollectionSummary control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::Subjects_Controls_DataCollectionSummary DataCollectionSummary;
}
