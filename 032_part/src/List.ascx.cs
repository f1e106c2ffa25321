using System;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Common.Core.Parameters;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders.Parameters.Reporting;
using CymeVik.Web.UI.Layout.Reporting;
using CymeVik.Web.UI.Routing;
using CoreEnums = CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.ListViews;

public partial class Medications_Controls_List : ListUserControl<MedicationDataSet.MedicationRow>
{
    /// <summary>
    /// Gets or sets a value indicating whether [allow import].
    /// </summary>
    /// <value><c>true</c> if [allow import]; otherwise, <c>false</c>.</value>
    public bool AllowImport
    {
        get
        {
            // ViewState keeps the flag across postbacks; a value that was never set reads as
            // false.
            object ret = ViewState["AllowImport"];
            if (ret == null)
            {
                return false;
            }
            return (bool)ret;
        }
        set { ViewState["AllowImport"] = value; }
    }

    private readonly TextHighlighter _highligter = new TextHighlighter();
    /// <summary>
    /// Gets the highligter.
    /// </summary>
    /// <value>The highligter.</value>
    protected TextHighlighter Highligter
    {
        get
        {
            return _highligter;
        }
    }

    /// <summary>
    /// Gets the search terms.
    /// </summary>
    /// <value>The search terms.</value>
    protected string[] SearchTerms { get; private set; }


    #region Implementation of abstract members
    /// <summary>
    /// Gets the list view.
    /// </summary>
    /// <returns></returns>
    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
    #endregion

    #region Events

    /// <summary>
    /// Handles the Click event of the RefreshButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void RefreshButton_Click(object sender, EventArgs e)
    {
        // The cache is cleared first so the rebind reloads the list from the data source rather
        // than from stale cached rows.
        ClearCache();
        ReDataBind();
    }

    /// <summary>
    /// Handles the Click event of the SubmitButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        PerformSearch();
    }
    #endregion

    private void PerformSearch()
    {
        // Passing the terms to SearchTerms lets the item template highlight the same words used to
        // filter.
        TextSearcher searcher = new TextSearcher(SearchText.Text, true);
        SearchTerms = searcher.SearchTerms;
        // Unlike the single selector, this search also matches the data export code.
        ListView.DataSource = List.Where(m => searcher.IsMatch(m.GenericName, m.TradeName, m.DataExportName));
        ListView.DataBind();
    }
}
