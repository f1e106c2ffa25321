using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using App_Code;
using CymeVik.Business.Sites;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.ListViews;

public partial class Sites_Controls_List : ListUserControl<SiteDataSet.SiteTableRow>
{
    /// <summary>
    /// Gets the ListView control.
    /// </summary>
    /// <returns>The ListView control.</returns>
    public override ListViewDecorator GetListView()
    {
        // Hands the base list control the designer's SiteListView.
        return ListView;
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether [allow selection].
    /// </summary>
    /// <value><c>true</c> if [allow selection]; otherwise, <c>false</c>.</value>
    public bool AllowSelection { get; set; }
}
