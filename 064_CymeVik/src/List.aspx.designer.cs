public partial class Users_List
{
    protected global::CymeVik.Web.UI.Controls.PageDescriptionPanel PageDescriptionPanel1;

    protected global::CymeVik.Web.UI.Controls.Toolbar.BackButton BackButton1;

    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;

    protected global::Users_Controls_List UserList;
}
