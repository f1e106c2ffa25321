/*
 * Hands its list view to the list base class and carries a settable AllowDelete flag.
 */
using System.Data;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.ListViews;

public partial class Randomizations_Controls_StratificationFactors : ListUserControl<DataRowView> {
    public override ListViewDecorator GetListView() {
        return ListView;
    }

    public bool AllowDelete { get; set; }
}
