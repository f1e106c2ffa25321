/*
 * Hands its list view of data rows to the generic list base class and carries a settable
 * AllowDelete flag.
 */
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Utils.HttpTools;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Randomizations_Controls_StratificationFactors : ListUserControl<DataRow> {
    public bool AllowDelete { get; set; }

    public override ListViewDecorator GetListView() {
        return ListView;
    }
}
