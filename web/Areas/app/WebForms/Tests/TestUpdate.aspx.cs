/*
 * Page built on BasePage. Its save-and-continue handler writes "Saved" to a result label, and it
 * supplies an empty table as its data cache parameters.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core.Pages;

public partial class Tests_TestUpdate : BasePage
{
    #region Controls
    #endregion    

    #region Page Events

    protected void Page_Load(object sender, EventArgs e)
    {

    }
    #endregion

    #region Toolbar

    protected void SaveAndContinue_Click(object sender, EventArgs e)
    {
        Result.Text = "Saved";
    }

    #endregion

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        // A new empty Hashtable on each call, so no cache parameters are supplied.
        return new System.Collections.Hashtable();
    }
}
