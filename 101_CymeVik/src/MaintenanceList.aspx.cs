/*
 * Declares the maintenance encounter list control; its one member hands the page's
 * EncounterListView to the ListUserControl base, which drives the listing.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Properties;

public class Encounters_Controls_MaintenanceList : ListUserControl<EncounterDataSet.EncounterRow>
{
    protected EncounterListView ListView;

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
}
