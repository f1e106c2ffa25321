/*
 * Lists encounter rows by handing the base list control its EncounterListView, which GetListView
 * returns as the decorator the base class works through.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Data.Xsd;
using CymeVik.Web;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;


public partial class Encounters_Controls_MaintenanceList : ListUserControl<EncounterDataSet.EncounterRow>
{
    protected EncounterListView ListView;

    #region Overrides

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }


    #endregion
}
