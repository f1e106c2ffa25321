// Control fields of Tests_ButtonTest, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Tests_ButtonTest
{
    protected global::System.Web.UI.WebControls.Panel Panel;
}
