/*
 * Popup dialog that reads the "Cache" string from its data cache and uses the global parameters as
 * cache parameters. On each postback it adds a failed validation unless the text box holds "asdf",
 * and it appends " Submitted" to the cached string. OnSubmit always reports success. During async
 * postbacks it registers a startup script that runs the client parser over the update panel.
 */
using System;
using System.Collections;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

public partial class Tests_DialogTestDialog : PopupDialogBasePage
{
    protected string Value { get { return DataCache.GetCachedObject<string>("Cache"); } }

    protected override bool OnSubmit()
    {
        return true;
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        if (ScriptManager.IsInAsyncPostBack)
        {
            string updatePanelClientID = UpdatePanel.ClientID;
            // The script key includes the panel's client ID, so the script is registered once per
            // panel per response.
            System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "FireControlInitEvent-" + updatePanelClientID, "stx.Controls.parseScript('" + updatePanelClientID + "');", true);
        }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            if (TextBox.Text != "asdf")
            {
                Validators.Add(new FailedValidation(new ValidationMessage("asdf")));
            }

            // Each postback appends once more, so "x" becomes "x Submitted" and then "x Submitted
            // Submitted".
            DataCache.ReplaceCachedObject("Cache", DataCache.GetCachedObject<string>("Cache") + " Submitted");
        }
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }
}
