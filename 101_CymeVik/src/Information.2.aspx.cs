using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Common.Core;

/// <summary>
/// Pop-up showing a variable's details. Unlike the history page, it needs no data entry session.
/// </summary>
public class Variables_Information : BasePage, IDoNotEnforcePageId
{
    #region Declarations
    private Variable _variable;
    #endregion

    #region Protected Properties
    protected Variable Entity
    {
        get { return _variable; }
    }
    #endregion

    /// <summary>
    /// This page is meant to be one of those quick little window type pages, that shows information and then closes.
    /// </summary>
    public Variables_Information()
    {
        base.ResetPageHistory = false;
        base.AddToHistory = false;
        base.ResetCache = false;
    }

    /// <summary>
    /// Use the global parameters only so the page can share the same cache as the parent page.
    /// </summary>
    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected Variable Attributes_GetData()
    {
        return this.Entity;
    }

    /// <summary>
    /// Method called on the page load event.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        CymeVik.Common.Core.ParameterCollection parameters = ContextManager.Current.RequestParameters;
        // The same request parameter is read twice: as an int for the system-variable check and as
        // an Identity for the lookup.
        int varId = parameters.Get<int>("VariableId");
        Identity id = (Identity)parameters.Get<int>("VariableId");

        // System variables come from their own manager. All others are loaded as a specific
        // revision, with child data, for the current user.
        if (SystemVariableEnum.IsSystemVariable(varId))
        {
            _variable = SystemVariableManager.GetVariable(varId);
        }
        else
        {
            _variable = VariableManager.SelectSpecificRevisionWithChildData(ContextManager.Current.SessionManager.AuthorizationContext.UserId, id);
        }
    }
}
