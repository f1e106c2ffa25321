// Control fields of Tests_RadioButtonList, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Tests_RadioButtonList
{
    protected global::System.Web.UI.WebControls.RadioButtonList List;
}
