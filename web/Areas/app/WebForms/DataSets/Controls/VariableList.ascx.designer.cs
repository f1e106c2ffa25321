// Control fields of DataSets_Controls_VariableList, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class DataSets_Controls_VariableList
{
    protected global::CymeVik.Web.UI.Controls.ListViews.DataSetOutputVariableListView ListView;
}
