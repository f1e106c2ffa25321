/*
 * A popup page that loads a variable for display from the VariableId request parameter and an
 * optional ProjectId. Non-system variables load in their current revision with child data for the
 * current user. System variables come from SystemVariableManager. When a project is given, the
 * Interval and Site system variables are rebuilt so their pick lists hold that project's intervals
 * or sites. The Attributes_ methods hand the variable and project to the page's markup.
 */
using System;
using CymeVik.Business.Intervals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Security;

// ReSharper disable CheckNamespace

public class Variables_Information : BasePage, IDoNotEnforcePageId
// ReSharper restore CheckNamespace
{
    public Variables_Information()
    {
        // This page is intended as a popup - Minimize side effects (by minimizing writes to Session objects, 
        // membership database, etc.)
        ResetPageHistory = false;
        AddToHistory = false;
        ResetCache = false;
    }


    private int? _projectId;
    private Variable _variable;
    protected Variable Entity => _variable;

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        // We want to make sure the data cache accessed here is the global (no session history and no local as in a PopupDialogBasePage) cache
        return ContextManager.Current.GetGlobalParameters();
    }

    protected Variable Attributes_GetData()
    {
        return Entity;
    }


    protected CymeVik.Core.Value.ProjectValue Attributes_GetProjectValue()
    {
        // With no ProjectId parameter there is no project, and null is returned.
        if (!_projectId.HasValue)
        {
            return null;
        }

        return ProjectValueCache.GetValue(_projectId.Value);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        var parameters = ContextManager.Current.RequestParameters;
        var variableId = parameters.Get<int>("VariableId");
		// Read before the system-variable branch, because GetSystemVariable and the Add methods
		// depend on it.
		_projectId = parameters.Get<int?>("ProjectId");

        if (SystemVariableEnum.IsSystemVariable(variableId))
        {
            var variable = GetSystemVariable(variableId);
            _variable = variable;
        }
        else
        {
            _variable = VariableManager.SelectCurrentWithChildData(CymeVikPrincipal.Current.UserId, variableId);
        }
   }


    public Variable GetSystemVariable(int variableId)
    {
        var variable = SystemVariableManager.GetVariable(variableId);

        // The shared system variable is returned unchanged unless a project id is present and the
        // variable is Interval or Site.
        if (!_projectId.HasValue || (variableId != SystemVariableEnum.Interval.IntValue && variableId != SystemVariableEnum.Site.IntValue))
        {
            return variable;
        }

        // There are a couple of system variables for which it makes sense to display the project-specific picklist elements

	    var dataTable = new VariablePickListElementDataSet.VariablePickListElementDataTable();
        // The new variable starts from an empty pick list table that the Add methods fill, so the
        // project rows replace the system variable's own elements.
        var newVariable = Variable.CreateNew(-1, null, new VariableDataSet(), dataTable, 
            CymeVik.Business.Variables.EmptyVariableDataSets.MissingValuesTable);

		// Set up the variable
        newVariable.VariableGroupId = variable.VariableGroupId;
        newVariable.VariableId = variable.VariableId;
        newVariable.VariableIdentity = variable.VariableIdentity;
        newVariable.VariableName = variable.VariableName;
        newVariable.Code = variable.Code;
        newVariable.VariableType = variable.VariableType;
        newVariable.CategoryId = variable.CategoryId;

        // Now add the picklist elements (based on the project)
        if (variableId == SystemVariableEnum.Interval.IntValue)
        {
            AddIntervalPicklists(dataTable);
        }
        else if (variableId == SystemVariableEnum.Site.IntValue)
        {
            AddSitePicklists(dataTable);
        }

        // Runs after the rows are added to the table given to CreateNew. It uses the original
        // variable's identity.
        newVariable.LoadPickListAndMissingValuesDictionary((int)variable.VariableIdentity);

        return newVariable;
    }


    private void AddIntervalPicklists(VariablePickListElementDataSet.VariablePickListElementDataTable dataTable)
    {
        if (!_projectId.HasValue) return;

        // Display order starts at 1 and follows the order the service returns. Three intervals get
        // 1, 2 and 3.
        int count = 1;
        foreach (Interval interval in ServiceLocator<IIntervalServices>.Instance.GetList(_projectId.Value, false, null))
        {
            VariablePickListElementDataSet.VariablePickListElementRow row = dataTable.NewVariablePickListElementRow();
            row.VariableIdentity = SystemVariableEnum.Interval.IntValue;
            row.VariablePickListElementId = interval.IntervalId;
            // The element id and its value are both the interval id. The displayed name is the
            // interval name.
            row.VariablePickListElementValue = interval.IntervalId;
            row.DisplayName = interval.IntervalName;
            row.DisplayOrder = count++;
            row.IsMissingValue = false;
            dataTable.AddVariablePickListElementRow(row);
        }
    }


    private void AddSitePicklists(VariablePickListElementDataSet.VariablePickListElementDataTable dataTable)
    {
        if (!_projectId.HasValue) return;

        // Numbered from 1 in the order returned for the project's sites. Each site's id serves as
        // both the element id and its value.
        int count = 1;
        foreach (Site site in ServiceLocator<ISiteServices>.Instance.GetProjectSites(_projectId.Value))
        {
            VariablePickListElementDataSet.VariablePickListElementRow row = dataTable.NewVariablePickListElementRow();
            row.VariableIdentity = SystemVariableEnum.Site.IntValue;
            row.VariablePickListElementId = site.SiteId;
            row.VariablePickListElementValue = site.SiteId;
            row.DisplayName = site.SiteName;
            row.DisplayOrder = count++;
            row.IsMissingValue = false;
            dataTable.AddVariablePickListElementRow(row);
        }
    }
}
