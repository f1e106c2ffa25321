/*
 * Test page on BasePage that stores the string "Hello" in DataCache under the key "Cache" on the
 * first request only. It also overrides the base hook for data-cache parameters.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

public partial class Tests_DialogTest : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DataCache.AddCachedObject("Cache", "Hello");
        }
    }

    /// <summary>
    /// Returns the global parameters of ContextManager.Current as the data-cache parameters
    /// requested by BasePage.
    /// </summary>
    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }
}
