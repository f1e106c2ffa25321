/*
 * Binds the printer entity's intervals and variable groups to two list views on every page load,
 * whether or not it is a postback.
 */
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.App.Forms.Controls
{
    public partial class Print : EntityUserControl<FormPrinter>
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            IntervalListView.DataSource = Entity.Intervals;
            VariableGroupListView.DataSource = Entity.VariableGroups;
            ReDataBind();
        }
    }
}
