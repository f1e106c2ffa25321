// Control fields of Debug_ShowProjectVariableInfo, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Debug_ShowProjectVariableInfo
{
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarProjectDrop ToolbarProjectDrop;
    protected global::System.Web.UI.WebControls.TextBox VariableId;
}
