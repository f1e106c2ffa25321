/*
 * Shows a list of report entities in a user control and builds the link each report opens. The
 * base list control gets the list view from GetListView, and GetUrlCreator picks a workspace or
 * standard report link for each entity.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Data.Xsd;
using CymeVik.Business;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Parameters;
using CymeVik.Core.Utilities;
using CymeVik.Web.UI.Controls;
using CymeVik.Business.Reports;

public partial class Reports_Controls_List : CymeVik.Web.UI.Core.ListUserControl<IDescriptiveEntity>
{
    protected IDescriptiveEntityListView ListView;

    new protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    new protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    public CymeVik.Web.UI.Navigation.Pages.ViewReportPageLink UpdatePageLink { get; set; }
    
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected UrlCreator GetUrlCreator(IDescriptiveEntity entity)
    {
        // With no UpdatePageLink set, no URL is built and null is returned, so callers must cope
        // with an entry that has no link.
        if (UpdatePageLink == null)
        {
            return null;
        }
        // Workspace entities carry their own workspace id and open under the REPORTS role. Any
        // other entity is tied to the current project instead.
        if (entity is WorkspaceDescriptiveEntity)
        {
            return UpdatePageLink.WorkspaceReport(((WorkspaceDescriptiveEntity)entity).WorkspaceId, entity.EntityId, UserRoleEnum.REPORTS, entity.Name, entity.Description);
        }
        else
        {
            // A current project must be set, because reading Value of an empty nullable id throws
            // InvalidOperationException.
            return UpdatePageLink.StandardReport(CymeVik.Web.UI.Core.ContextManager.Current.CurrentProjectId.Value, entity.EntityId, entity.Name, entity.Description);
        }
    }
}
