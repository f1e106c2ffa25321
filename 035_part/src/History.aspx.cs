/*
 * Code-behind for a page that shows the audit trail of one variable's values for the current
 * subject. Page_Load acts only when the request carries a VariableId. ShowHistoryForSession then
 * reads the data-entry adapter, the subject id and an optional encounter from the data cache,
 * loads the variable definition and fetches its audit rows. For date variables it also rewrites
 * the rows' old and new values for display. The markup reads the results through AuditLogDataSet,
 * Entity, Project and CanDisplayPage, and GetActionName turns the stored action codes into display
 * text.
 */
using System;
using System.Collections.Generic;
using CymeVik.Core.Caches;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Data.Xsd;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;

using CymeVik.Web.UI.Controls.Gridview;
using CymeVik.Business.Projects;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Value;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.InformationPages;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Variables;
using SubjectDataType = App_Code.Enums.SystemVariableEntityId; 

public partial class Variables_History : BasePage, IDoNotEnforcePageId
{
    /// <summary>
    /// Cleared when no data-entry adapter is cached. The other fields then stay null, so the markup
    /// can check CanDisplayPage before using them.
    /// </summary>
    private bool _canDisplayPage = true;

    private AuditLogDataSet _auditLogDataSet;

    private Variable _variable;
    private CymeVik.Core.Value.ProjectValue2 _project;

    /// <summary>
    /// Keeps this page out of the navigation history and off the cache reset, so the cached entries
    /// read in ShowHistoryForSession stay available.
    /// </summary>
    public Variables_History()
    {
        ResetPageHistory = false;
        AddToHistory = false;
		ResetCache = false;
    }
	
	protected override System.Collections.IDictionary GetDataCacheParameters()
	{
		return ContextManager.Current.GetGlobalParameters();
    }

    public AuditLogDataSet AuditLogDataSet
    {
        get { return _auditLogDataSet; }
    }

    public Variable Entity
    {
        get { return _variable; }
    }

    public CymeVik.Core.Value.ProjectValue2 Project
    {
        get { return _project; }
    }

    protected CymeVik.Business.Variables.Variable Attributes_GetData()
    {
        return Entity;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a VariableId nothing is loaded: every property stays null and CanDisplayPage
        // stays true.
        if (Request["VariableId"] == null)
        {
            return;
        }

        ShowHistoryForSession();        
    }

    protected bool CanDisplayPage
    {
        get { return _canDisplayPage; }
    }

    private void ShowHistoryForSession()
    {
        int variableId = TypeConvert.ChangeType<int>(Request["VariableId"]);
        Identity entityId = variableId;

        DataEntryDataSetAdapter dataEntryDataSetAdapter =
            DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");

        //No audit for auto dataentry (refresh etc)
        if (dataEntryDataSetAdapter == null)
        {
            _canDisplayPage = false;
            return;
        }

        // Only non-negative ids are mapped through the adapter to a variable identity. A negative
        // id keeps the implicit conversion made above.
        if (variableId >= 0)
        {
            entityId = dataEntryDataSetAdapter.GetVariableIdentity(variableId);
        }

        // The global cache parameters must hold subjectId as a boxed int, or this cast throws.
        int subjectId =
            (int) DataCache.Parameters["subjectId"];

        int? projectId = null;
        
        // When ProjectId is null, the audit query gets a null project and Project stays null.
        if (dataEntryDataSetAdapter.ProjectId != null)
        {
            projectId = dataEntryDataSetAdapter.ProjectId;
            _project = ProjectCache.GetValue((int) projectId);
        }

        // System variables are fetched by their raw id. All other variables load a specific
        // revision by the identity worked out above.
        if (SystemVariableEnum.IsSystemVariable(variableId))
        {
            _variable = SystemVariableManager.GetVariable(variableId);
        }
        else
        {
            _variable = VariableManager.SelectSpecificRevisionWithChildData(ContextManager.Current.SessionManager.AuthorizationContext.UserId,
                entityId);                           
        }       
        int encounterId;
        bool isForDoubleEntry;

        if (DataCache.Contains(EncounterDataLoaders.EncounterHolder))
        {
            EncounterHolder encounterHolder =
                DataCache.GetCachedObject
                    <int, int,
                     bool,
                     EncounterHolder>(EncounterDataLoaders.EncounterHolder);
            // A null encounter id is passed on as -1. For example, a holder with EncounterId null
            // and IsForDoubleEntry true queries encounter -1 with double entry set.
            encounterId = encounterHolder.EncounterId.IsNull ? -1 : 
                                encounterHolder.EncounterId.Value;
            isForDoubleEntry = encounterHolder.IsForDoubleEntry;

            _auditLogDataSet =
               SubjectDataEntryManager.SelectAuditInfo(subjectId,
                projectId, encounterId,
                variableId, isForDoubleEntry);
        }
        else
        {
            // With no cached encounter holder, the query gets a null encounter and double entry
            // set to false.
            _auditLogDataSet =
                SubjectDataEntryManager.SelectAuditInfo(subjectId,
                                                        projectId, null,
                                                        variableId, false);
        }

        // Values are rewritten in place in the dataset. Rows with a null old or new value keep the
        // null.
        if (_variable.VariableType == VariableType.DATE)
        {
            //converts the string
            //from the neutral format YYYYMMDD HH:MM:SS
            //to current culture
            foreach (AuditLogDataSet.VariableAuditLogRow row
                in _auditLogDataSet.VariableAuditLog)
            {                
                if (!row.IsOldValueNull())
                {
                    row.OldValue =
                        DateUtils.ConvertNeutralDateToCurrentCulture(row.OldValue);
                }

                if (!row.IsNewValueNull())
                {
                    row.NewValue =
                        DateUtils.ConvertNeutralDateToCurrentCulture(row.NewValue);
                }
            }           
        }
    }

    /// <summary>
    /// Maps the audit codes I, U and D to localized Insert, Update and Delete text. Any other code,
    /// for example "X", is returned unchanged, and a null code returns null.
    /// </summary>
    protected string GetActionName(string actionCode)
    {
        if (actionCode == "I")
        {
            return ApplicationContext.ResourceProvider.GetText(ResourceType.ENUM, "Insert");
        }
        if (actionCode == "U")
        {
            return ApplicationContext.ResourceProvider.GetText(ResourceType.ENUM, "Update");
        }
        if (actionCode == "D")
        {
            return ApplicationContext.ResourceProvider.GetText(ResourceType.ENUM, "Delete");
        }

        return actionCode;
    }
}
