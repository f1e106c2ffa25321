/*
 * Shows a list of data sets, reusing the list behaviour of ListUserControl for DataSet. It hands
 * that base class its list view and sends the user to the new data set page on request.
 */
using System;
using System.Xml.Schema;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.Profile;
using System.Web.Caching;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using CymeVik.Business;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Controls;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;


public partial class DataSets_Controls_List : CymeVik.Web.UI.Core.ListUserControl<CymeVik.Business.DataSets.DataSet> {
    
    protected global::App_Code.DataSetListView ListView;
    
    /// <summary>
    /// Gives the base list control the DataSetListView declared on this control.
    /// </summary>
    public override ListViewDecorator GetListView() {
        return ListView;
    }
    
    protected void NewDataSetButton_Click(object sender, System.EventArgs e) {
        // Redirects to the new data set page through the URL creator from PageLinks.
        CymeVik.Web.UI.Navigation.Pages.PageLinks.DataSets.New.UrlCreator().Redirect();
    }
}
