/*
 * Site list control: the base ListUserControl gets the list view from GetListView, and the search
 * button filters sites by the typed text.
 */
using System.ServiceModel.Channels;
using Telerik.Web.UI;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Data.Filters;
using CymeVik.Business.Security;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Security;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.DataControls;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Survey;

public class Sites_Controls_List : ListUserControl<Site> 
{
    #region Controls

    protected CymeVik.Web.UI.Controls.Buttons.NewButton NewSiteButton;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;
    protected SiteListView ListView;
    protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;

    #endregion

    #region Events

    public bool AllowSelection { get; set; }

    /// <summary>
    /// Hands the declared SiteListView to the ListUserControl base.
    /// </summary>
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void SubmitButton_Click(object sender, System.EventArgs e)
    {
        // Each site's name, description and code go to TextSearcher.IsMatch as the filter that
        // PerformSearch applies with the search text.
        PerformSearch(SearchText.Text, site => TextSearcher.IsMatch(new[]{site.SiteName, site.Description, site.SiteCode}));
    }

    #endregion
}
