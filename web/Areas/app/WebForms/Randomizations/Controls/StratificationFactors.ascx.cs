/*
 * A list user control over DataRow items that hands its StratificationFactorListView to the base
 * class through GetListView, with a settable AllowDelete flag.
 */
using System.Data;

using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.App_Code;

public partial class Randomizations_Controls_StratificationFactors : ListUserControl<DataRow> {
	protected StratificationFactorListView ListView;
	protected DeleteButton DeleteButton;

	public bool AllowDelete { get; set; }

	public override ListViewDecorator GetListView() {
		return ListView;
	}
}
