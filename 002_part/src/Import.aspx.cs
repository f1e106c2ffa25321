/*
 * Code-behind for an import page that hands the work to its VariableGroupImport user control. The
 * first request passes the VariableGroupCategory page parameter to that control. The import button
 * returns to the previous page on success, and reports a CymeVikException as a failed validator
 * instead of letting it escape.
 */
using System;
using System.Collections;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

public partial class VariableGroups_Import : BasePage
{
    public VariableGroups_Import()
    {
        ResetPageHistory = false;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected void CancelButton_Click(object sender, EventArgs e)
    {
        SessionManager.PageHistory.ToPreviousPage();
    }

    protected void ImportButton_Click(object sender, EventArgs e)
    {
        try
        {
            bool imported = VariableGroupImport.Import();
            // A false result keeps the user on the page, and this method adds no message.
            if (imported)
            {
                SessionManager.PageHistory.ToPreviousPage();
            }
        }
        catch (CymeVikException ex)
        {
            Page.Validators.Add(new FailedValidation(ex.ValidationMessage));
        }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VariableGroupImport.VariableGroupCategory = PageParameters.Get<VariableGroupCategory>("VariableGroupCategory");
        }
    }
}
