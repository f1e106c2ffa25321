public partial class DescriptiveStatistics_Controls_VariableSelector {

    /// <summary>
    /// Control ListView.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.App_Code.ExportColumnDefinitionListView ListView;

    /// <summary>
    /// Control IsSelected.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox IsSelected;
}
