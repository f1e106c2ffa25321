/*
 * Popup page that shows the audit trail of one variable for the current data-entry session.
 * Page_Load reads VariableId from the request; when it is present, ShowHistoryForSession takes the
 * data-entry adapter from the cache shared with the parent page and resolves the variable and the
 * project. It then loads audit rows filtered by subject, project and, if an encounter holder is
 * cached, that holder's interval and double-entry flag. The markup reads the results through
 * Entity, Project, AuditLogDataSet and GetActionName, and CanDisplayPage becomes false when no
 * adapter is cached.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;

public class Variables_History : BasePage, IDoNotEnforcePageId
{
    #region Declarations
    private AuditLogDataSet _auditLogDataSet;
    private Variable _variable;
    private ProjectValue _project;
    #endregion

    #region Public Properties
    public AuditLogDataSet AuditLogDataSet
    {
        get { return _auditLogDataSet; }
    }

    public Variable Entity
    {
        get { return _variable; }
    }

    public ProjectValue Project
    {
        get { return _project; }
    }
    #endregion

    /// <summary>
    /// This page is meant to be one of those quick little window type pages, that shows information and then closes.
    /// </summary>
    public Variables_History()
    {
        // Leaving the cache in place is what lets this popup read the adapter and the encounter
        // holder that the parent page put there.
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
        // Without a VariableId nothing is loaded, so Entity, Project and AuditLogDataSet stay null
        // and CanDisplayPage keeps its default of true.
        if (Request["VariableId"] == null)
        {
            return;
        }
        
        this.ShowHistoryForSession();
    }

    protected bool CanDisplayPage
    {
        get { return _canDisplayPage; }
    }

    #region Bottom half of the page
    /// <summary>
    /// Shows the history of the values/notes that have changed during a data entry session.
    /// </summary>
    private void ShowHistoryForSession()
    {
        int varId = Request["VariableId"].ChangeType<int>();

        var dataEntryDataSetHelper = base.DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");

        if (dataEntryDataSetHelper == null)
        {
            _canDisplayPage = false;
            return;
        }

        // A negative id is used directly as the identity, and a non-negative id is mapped through
        // the adapter. For example, -5 stays -5, while 42 is looked up with GetVariableIdentity.
        Identity id = varId < 0 ? (Identity)varId : dataEntryDataSetHelper.GetVariableIdentity(varId);

        // This is an unboxing cast, so the cached subjectId parameter must hold an int or the cast
        // throws.
        int subjectId = (int)base.DataCache.Parameters["subjectId"];
        
        int? projectId = null;
        // When the adapter has no project, Project stays null and the audit query receives a null
        // project id.
        if (dataEntryDataSetHelper.ProjectId != null)
        {
            projectId = dataEntryDataSetHelper.ProjectId;
            _project = ProjectValueCache.GetValue(projectId.Value);
        }

        // System variables come from SystemVariableManager. Any other variable is loaded as the
        // specific revision given by the identity resolved above, under the current user's id.
        if (SystemVariableEnum.IsSystemVariable(varId))
        {
            _variable = SystemVariableManager.GetVariable(varId);
        }
        else
        {
            _variable = VariableManager.SelectSpecificRevisionWithChildData(ContextManager.Current.SessionManager.AuthorizationContext.UserId, id);
        }

        //Intervals.
        if (base.DataCache.Contains(EncounterDataLoaders.EncounterHolder))
        {
            // A cached holder without an EncounterId is queried with interval -1. When no holder
            // is cached at all, the query gets a null interval and a double-entry flag of false.
            EncounterHolder intervalHolder = base.DataCache.GetCachedObject<int, int, bool, bool, EncounterHolder>(EncounterDataLoaders.EncounterHolder);
            int intervalId = (intervalHolder.EncounterId != null ? intervalHolder.EncounterId.Value : -1);
            bool isDoubleEntry = intervalHolder.IsForDoubleEntry;

            _auditLogDataSet = SubjectDataEntryManager.SelectAuditInfo(subjectId, projectId, intervalId, varId, isDoubleEntry);
        }
        else
        {
            _auditLogDataSet = SubjectDataEntryManager.SelectAuditInfo(subjectId, projectId, null, varId, false);
        }

        // For DATE variables, each old and new value is converted from its neutral form to the
        // current culture for display. Null columns are skipped because the typed row accessors
        // throw on null values.
        if(_variable.VariableType == VariableType.DATE)
        {
            foreach (var auditLog in _auditLogDataSet.VariableAuditLog)
            {
                if(!auditLog.IsOldValueNull())
                    auditLog.OldValue = DateUtils.ConvertNeutralDateToCurrentCulture(auditLog.OldValue);
                if (!auditLog.IsNewValueNull())
                    auditLog.NewValue = DateUtils.ConvertNeutralDateToCurrentCulture(auditLog.NewValue);
            }
        }
    }

    /// <summary>
    /// Maps the audit codes I, U and D to the localized Insert, Update and Delete labels. Any other
    /// code, including null, is returned unchanged.
    /// </summary>
    protected string GetActionName(string actionCode)
    {
        if (actionCode == "I")
            return ApplicationContext.ResourceProvider.GetText(ResourceType.SqlDataAccessLayerResources, "Insert");
        else if (actionCode == "U")
            return ApplicationContext.ResourceProvider.GetText(ResourceType.SqlDataAccessLayerResources, "Update");
        else if (actionCode == "D")
            return ApplicationContext.ResourceProvider.GetText(ResourceType.SqlDataAccessLayerResources, "Delete");

        return actionCode;
    }
    #endregion

    /// <summary>
    /// Only ShowHistoryForSession clears this flag, and only when the data-entry adapter is missing
    /// from the cache.
    /// </summary>
    private bool _canDisplayPage = true;
}
