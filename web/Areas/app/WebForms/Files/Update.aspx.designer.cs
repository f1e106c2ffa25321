/// <summary>
/// Files_Update class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class Files_Update {
    
    /// <summary>
    /// Attributes control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::Files_Controls_Attributes Attributes;
}
