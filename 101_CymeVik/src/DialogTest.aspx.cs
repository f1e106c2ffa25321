/*
 * Page that seeds its data cache with the string "Hello" under the key "Cache" on first load. Its
 * cache parameters are the global parameters.
 */
using System;
using System.Collections;

using CymeVik.Common.Core;
using CymeVik.Web.UI;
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

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }
}
