// Control fields of Tests_UpdatablePagingListView, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Tests_UpdatablePagingListView
{
    protected global::System.Web.UI.WebControls.PlaceHolder HelloPlaceHolder;
    protected global::System.Web.UI.WebControls.ListView ListView;
    protected global::System.Web.UI.WebControls.TextBox PreDataBindValueText;
    protected global::System.Web.UI.WebControls.TextBox BlahText;
}
