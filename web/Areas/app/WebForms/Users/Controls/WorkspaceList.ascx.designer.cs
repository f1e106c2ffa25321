public partial class Users_Controls_WorkspaceList
{
    protected global::CymeVik.Web.UI.Controls.Buttons.NewButton NewButton;

    protected global::CymeVik.Web.UI.App_Code.WorkspaceUserListView ListView;

    protected global::CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;

    protected global::System.Web.UI.WebControls.LinkButton UserAddedButton;
}
