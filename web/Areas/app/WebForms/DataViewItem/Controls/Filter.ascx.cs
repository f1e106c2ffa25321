/*
 * Code-behind for the filter user control bound to a DataViewItemDefinition, exposing the
 * request's profile and application instance as typed properties cast from Context.
 */
using System.Web.Profile;
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class DataViewItem_Controls_Filter : UpdateEntityUserControl<DataViewItemDefinition>
{
    public override void Save()
    {
    
    }

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }
}
