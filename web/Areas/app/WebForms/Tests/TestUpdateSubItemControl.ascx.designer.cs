// Control fields of Tests_TestUpdateSubItemControl, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Tests_TestUpdateSubItemControl
{
    protected global::System.Web.UI.WebControls.TextBox IdText;
    protected global::System.Web.UI.WebControls.TextBox NameText;
}
