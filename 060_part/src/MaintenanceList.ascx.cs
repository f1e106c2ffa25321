public partial class Encounters_Controls_MaintenanceList: CymeVik.Web.UI.Core.ListUserControl<CymeVik.Data.Xsd.EncounterDataSet.EncounterRow> {
    /// <summary>
    /// This supplies the ListView control from the markup to the base list control.
    /// </summary>
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView() {
        return ListView;
    }
}
