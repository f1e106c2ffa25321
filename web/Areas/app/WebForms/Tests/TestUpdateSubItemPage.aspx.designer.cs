// Control fields of Tests_TestUpdateSubItemPage, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Tests_TestUpdateSubItemPage
{
    protected global::System.Web.UI.ScriptManager ScriptManager;
    protected global::System.Web.UI.WebControls.ListView ListView;
    protected global::Tests_TestUpdateSubItemControl MyControl;
}
