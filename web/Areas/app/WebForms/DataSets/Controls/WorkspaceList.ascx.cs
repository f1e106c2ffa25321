/*
 * Shows the data sets of a workspace, reusing ListUserControl typed for WorkspaceDataSet. The code
 * here only supplies the list view to the base class. It also declares a NewButton field, and this
 * code attaches no handler to it.
 */
using System.Xml.Schema;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.Profile;
using System.Web.Caching;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using CymeVik.Business;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Controls.ListViews;


public partial class DataSets_Controls_WorkspaceList : CymeVik.Web.UI.Core.ListUserControl<CymeVik.Business.Workspaces.WorkspaceDataSet> {
    
    protected global::CymeVik.Web.UI.Controls.Buttons.NewButton NewButton;
    
    /// <summary>
    /// The WorkspaceDataSetListView that GetListView returns to the base list control.
    /// </summary>
    protected global::CymeVik.Web.UI.App_Code.WorkspaceDataSetListView ListView;
    
    /// <summary>
    /// The base ListUserControl gets its list view from this override, so it works on this
    /// control's ListView field.
    /// </summary>
    public override ListViewDecorator GetListView() {
        return ListView;
    }
}
