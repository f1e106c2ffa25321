/// <summary>
/// FindUsages_Default class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class FindUsages_Default {
    
    /// <summary>
    /// ListView control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.App_Code.UsingEntityWithParentListView ListView;
}
