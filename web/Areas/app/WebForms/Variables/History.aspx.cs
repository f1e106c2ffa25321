using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Security;

// ReSharper disable CheckNamespace

public class Variables_History : BasePage, IDoNotEnforcePageId
// ReSharper restore CheckNamespace
{
    public Variables_History()
    {
        // This page is intended as a popup - Minimize side effects (by minimizing writes to Session objects, 
        // membership database, etc.)
        ResetPageHistory = false;
        AddToHistory = false;
        ResetCache = false;
    }


    private AuditLogDataSet _auditLogDataSet;
    public AuditLogDataSet AuditLogDataSet => _auditLogDataSet;

	private Variable _variable;
    public Variable Entity => _variable;

    private ProjectValue _project;
    public ProjectValue Project => _project;


    private bool _canDisplayPage = true;

    protected override IDictionary GetDataCacheParameters()
    {
        // We want to make sure the data cache accessed here is the global (no session history and no local as in a PopupDialogBasePage) cache
        return ContextManager.Current.GetGlobalParameters();
    }


    protected Variable Attributes_GetData()
	{
		return Entity;
	}


    protected void Page_Load(object sender, EventArgs e)
    {
        // Without VariableId nothing loads: Entity, Project and AuditLogDataSet stay null, and
        // CanDisplayPage stays true.
        if( Request["VariableId"] == null ) return;

        ShowHistoryForSession();
    }

    protected bool CanDisplayPage => _canDisplayPage;


    protected ProjectValue Attributes_GetProjectValue()
	{
		return Project;
	}


    private void ShowHistoryForSession()
    {
        var variableId = TypeConvert.ChangeType<int>(Request["VariableId"]);

        // Note: The VariableId can be negative (in the case of the site name or other system variables). This is to disambiguate it from other variable Ids (which come from the database and will never be negative).

        var dataEntryDataSetAdapter = DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        if (dataEntryDataSetAdapter == null)
        {
            // Without the cached adapter there is no data entry context, so the page is marked not
            // displayable and nothing else is loaded.
            _canDisplayPage = false;
            return;
        }

        // A negative id is used directly as the identity. Any other id is resolved through the
        // adapter.
        Identity variableIdentity = variableId < 0 ? (Identity)variableId : dataEntryDataSetAdapter.GetVariableIdentity(variableId);


        // subjectId must be in the cache parameters as a boxed int; unboxing throws otherwise.
        var subjectId = (int)DataCache.Parameters["subjectId"];

        int? projectId = null;
        if (dataEntryDataSetAdapter.ProjectId.HasValue)
        {
            projectId = dataEntryDataSetAdapter.ProjectId;
            _project = ProjectValueCache.GetValue(projectId.Value);
        }

        _variable = SystemVariableEnum.IsSystemVariable(variableId) ?
			SystemVariableManager.GetVariable(variableId) :
			VariableManager.SelectSpecificRevisionWithChildData(CymeVikPrincipal.Current.UserId, variableIdentity);

        // With a cached encounter, the audit lookup is narrowed to it, and a null EncounterId is
        // passed as -1. Without one, no encounter is passed and double entry is false.
        if (DataCache.Contains(EncounterDataLoaders.EncounterHolder))
        {
            var encounterHolder = DataCache.GetCachedObject<int?, int, int, 
                bool, bool, EncounterHolder>(EncounterDataLoaders.EncounterHolder);

            var encounterId = encounterHolder.EncounterId ?? -1;
            var isForDoubleEntry = encounterHolder.IsForDoubleEntry;
             _auditLogDataSet = ServiceLocator<IVariableValueProcessingService>.Instance.GetAuditInfo(subjectId, projectId, encounterId, variableId, isForDoubleEntry);
        }
        else
        {
             _auditLogDataSet = ServiceLocator<IVariableValueProcessingService>.Instance.GetAuditInfo(subjectId, projectId, null, variableId, false);
        }

        // Must run after the audit rows are loaded, because it rewrites their values in place.
        AdjustValuesForDisplay(variableId);
    }




    /// <summary>
    /// Turns the audit codes I, U and D into localized words. Any other code is shown as it is.
    /// </summary>
    protected string GetActionName(string actionCode)
    {
        if (actionCode == "I")
        {
            return ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Insert");
        }
        if (actionCode == "U")
        {
            return ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Update");
        }
        if (actionCode == "D")
        {
            return ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Delete");
        }
        return actionCode;
    }

    private void AdjustValuesForDisplay(int variableId)
    {
        // For the site name, the stored value is replaced by the picklist text, which holds the
        // site name itself.
        if (variableId == SystemVariableEnum.SiteName.SystemVariableId)
        {
            foreach (AuditLogDataSet.VariableAuditLogRow row in _auditLogDataSet.VariableAuditLog)
            {
                // The old picklist value was the old site name, which we want to display.
                if (!row.IsOldPickListValueNull())
                {
                    row.OldValue = row.OldPickListValue;
                }
                // The new picklist value was the new site name, which we want to display.
                if (!row.IsNewPickListValueNull())
                {
                    row.NewValue = row.NewPickListValue;
                }
            }
        }
        else if (_variable.VariableType.IsCategorical())
        {
            // For categorical variables, we want to display the picklist label, followed by the picklist value (e.g. "Cardiovascular Complication (0)")
            foreach (AuditLogDataSet.VariableAuditLogRow row in _auditLogDataSet.VariableAuditLog)
            {
                // Both parts are required. A row missing either one keeps its raw value.
                if (!row.IsOldValueNull() && !row.IsOldPickListValueNull())
                {
                    row.OldValue = row.OldPickListValue + " (" + row.OldValue + ")";
                }
                if (!row.IsNewValueNull() && !row.IsNewPickListValueNull())
                {
                    row.NewValue = row.NewPickListValue + " (" + row.NewValue + ")";
                }
            }
        }
        else if (_variable.VariableType == VariableType.Date)
        {
            // For date variables, we want to display the dates according to the local culture
            foreach (AuditLogDataSet.VariableAuditLogRow row in _auditLogDataSet.VariableAuditLog)
            {
                // Null dates are left as they are.
                if (!row.IsOldValueNull())
                {
                    row.OldValue = DateUtils.ConvertNeutralDateToCurrentCulture(row.OldValue);
                }
                if (!row.IsNewValueNull())
                {
                    row.NewValue = DateUtils.ConvertNeutralDateToCurrentCulture(row.NewValue);
                }
            }
        }
    }
}
