/*
 * Hosts the variable group import control and either returns to the previous page or shows a
 * failed validation.
 */
using System;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core;
using System.Collections;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;

public partial class VariableGroups_Import : BasePage
{
    protected PageDescriptionPanel PageDescriptionPanel1;
    protected ToolbarImageButton CancelButton;
    protected ToolbarImageButton ImportButton;
    protected VariableGroups_Controls_Import VariableGroupImport;

    public VariableGroups_Import()
    {
        // Page history is kept, so that Cancel and a successful import can go back to the calling
        // page.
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
            var imported = VariableGroupImport.Import();
            // When Import returns false, the user stays on this page.
            if (imported)
            {
                SessionManager.PageHistory.ToPreviousPage();
            }
        }
        catch (CymeVikException exception)
        {
            // The exception's message is shown through the page's validators instead of an error
            // page.
            Page.Validators.Add(new FailedValidation(exception.ValidationMessage));
        }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The category is set on the first request only and is not reassigned on postbacks.
            VariableGroupImport.VariableGroupCategory = PageParameters.Get<CymeVik.Common.Core.Enums.VariableGroupCategory>("VariableGroupCategory");
        }
    }
}
