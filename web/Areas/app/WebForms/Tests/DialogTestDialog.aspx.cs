/*
 * Popup dialog page that handles postbacks in its load handler. On each postback it adds a failed
 * validation when the text box does not hold the expected value, and it appends " Submitted" to a
 * cached string. The Value property reads that same cached string. The data cache is built from
 * the current context's global parameters. After an async postback, it registers a startup script
 * that re-parses the update panel on the client.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using CymeVik.Web.UI.Core.Pages;

using CymeVik.Business.Variables;

using CymeVik.Common.Core.Enums;

using CymeVik.Web.UI.Core;

using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Errors;

using CymeVik.Web.UI.Controls.Validators;

using System.Web.Profile;
using ASP;
using Telerik.Web.UI;
using CymeVik.Web.UI.Controls.Toolbar;


public partial class Tests_DialogTestDialog : PopupDialogBasePage
{
	#region Controls

	#endregion

	#region Properties

    protected string Value
    {
        get
        {
            return DataCache.GetCachedObject<string>("Cache");
        }
    }

    #endregion

    protected override bool OnSubmit()
    {
        // Returns true and adds no checks of its own.
        return true;
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Runs only on partial postbacks.
        if (ScriptManager.IsInAsyncPostBack)
        {
            // The script key contains the panel's client ID, so each panel registers its own
            // script.
            string clientID = UpdatePanel.ClientID;

            ScriptManager.RegisterStartupScript(this, GetType(), "FireControlInitEvent-" + clientID, 
                "stx.Controls.parseScript('" + clientID + "');", true);
        }
    }


    #region Page Events

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            if (TextBox.Text != "asdf")
            {
                Validators.Add(new FailedValidation(new ValidationMessage("asdf")));
            }

            // This runs whether or not the validation above failed, so each postback appends one
            // more marker: "x" becomes "x Submitted", then "x Submitted Submitted".
            DataCache.ReplaceCachedObject("Cache", DataCache.GetCachedObject<string>("Cache") + " Submitted");
        }
    }
    

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    #endregion
}
