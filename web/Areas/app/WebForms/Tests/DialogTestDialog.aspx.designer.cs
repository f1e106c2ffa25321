// Control fields of Tests_DialogTestDialog, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Tests_DialogTestDialog
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel;
    protected global::System.Web.UI.WebControls.TextBox TextBox;
}
