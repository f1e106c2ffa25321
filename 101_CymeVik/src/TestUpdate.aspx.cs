/*
 * Test page for a save-and-continue button that writes Saved into Result. It supplies an empty
 * parameter set to the data cache.
 */
using System;
using System.Collections;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation;

public partial class Tests_TestUpdate : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void SaveAndContinue_Click(object sender, EventArgs e)
    {
        Result.Text = "Saved";
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return new Hashtable();
    }
}
