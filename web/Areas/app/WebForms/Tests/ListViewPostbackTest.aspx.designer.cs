// Control fields of Tests_ListViewPostbackTest, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Tests_ListViewPostbackTest
{
    protected global::System.Web.UI.WebControls.ListView ListView;
}
