/*
 * Code-behind for a list of workspace projects; its only job is to supply the list view to the
 * ListUserControl base.
 */
using CymeVik.Business;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Core;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Constants;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Projects_Controls_WorkspaceList : ListUserControl<WorkspaceProject>
{
    #region Page Event(s)

    public override ListViewDecorator GetListView()
    {
        // Hands back the WorkspaceProjectListView field declared in the designer partial class.
        return ListView;
    }

    #endregion
}
