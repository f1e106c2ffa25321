/*
 * Binds the printer entity's intervals and variable groups to their two list views on each page
 * load, then calls ReDataBind.
 */
using System;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.App.Forms.Controls
{
	public partial class Print : EntityUserControl<FormPrinter>
  {
    private void Page_Load(object sender, EventArgs e)
    {
      IntervalListView.DataSource         = Entity.Intervals;
      VariableGroupListView.DataSource    = Entity.VariableGroups;
      ReDataBind();
    }
  }
}
