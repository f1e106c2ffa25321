/*
 * Code-behind for a page that loads one variable definition for display and picks the source by
 * id. System variables come from the system variable manager. All others come from the variable
 * manager as a specific revision for the current user. The markup reads the result through Entity
 * and Attributes_GetData.
 */
using System;
using CymeVik.Core.Caches;
using System.Collections.Generic;
using CymeVik.Core.Exceptions;
using CymeVik.Core.Validation.Errors;
using CymeVik.Core.Validation.Results;
using CymeVik.Core.Validation.Warnings;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Projects;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.ExceptionHandling.ExceptionInfos;
using CymeVik.Common.Core.Enums;
using SubjectDataType = App_Code.Enums.SystemVariableEntityId;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.InformationPages;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;

public partial class Variables_Information : BasePage, IDoNotEnforcePageId
{
    private CymeVik.Business.Variables.Variable _variable;

    protected CymeVik.Business.Variables.Variable Entity
    {
        get { return _variable; }
    }
	
	protected override System.Collections.IDictionary GetDataCacheParameters()
	{
		return ContextManager.Current.GetGlobalParameters();
    }	
    /// <summary>
    /// Like the history page, this page stays out of the navigation history and turns off the cache
    /// reset.
    /// </summary>
    public Variables_Information()    {
        ResetPageHistory = false;
        AddToHistory = false;
		ResetCache = false;
    }

    protected CymeVik.Business.Variables.Variable Attributes_GetData()
    {
        return Entity;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        ParameterCollection parameters = ContextManager.Current.RequestParameters;
        // The same request parameter is read twice. The second read turns the int into an Identity
        // for the revision lookup.
        int variableId = parameters.Get<int>("VariableId");
        Identity entityId = parameters.Get<int>("VariableId");

        if (SystemVariableEnum.IsSystemVariable(variableId))
        {
            _variable = SystemVariableManager.GetVariable(variableId);
        }
        else
        {
            _variable = VariableManager.SelectSpecificRevisionWithChildData(ContextManager.Current.SessionManager.AuthorizationContext.UserId, entityId);
        }
    }
}
