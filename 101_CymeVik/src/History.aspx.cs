/*
 * Shows the audit trail of one subject medication record. GetEntity loads the audit rows for
 * EntityId once per page instance and fills in each row's new administration route name from a
 * static resource list. The markup can then call GetClass for each field of each row to mark
 * changed values with a highlight class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.App_Code;

public class SubjectMedications_History : EntityBasePage<AuditLogDataSet.SubjectMedicationAuditLogDataTable>, IDoNotEnforcePageId
{
    #region MEMBERS

    /// <summary>
    /// Route names keyed by the route id as a string; built once when the page object is
    /// constructed, before any audit rows are read.
    /// </summary>
    private readonly IDictionary<string, string> _administrationRoutes = ApplicationContext.ResourceProvider.GetList<string>(ResourceType.Static, "AdministrationRoute");

    AuditLogDataSet.SubjectMedicationAuditLogDataTable _entity;

    protected SubjectMedicationAuditLogListView List;

    #endregion MEMBERS

    #region CONSTRUCTOR

    public SubjectMedications_History()
    {
        ResetPageHistory = false;
        AddToHistory = false;
        ResetCache = false;
    }

    #endregion CONSTRUCTOR
    #region OVERRIDES

    public override void DataBind()
    {
        base.DataBind();

        List.DataBind();
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    /// <summary>
    /// Memoised in _entity, so the audit query and the route-name fill run at most once per
    /// request. EntityId must have a value.
    /// </summary>
    protected override AuditLogDataSet.SubjectMedicationAuditLogDataTable GetEntity()
    {
        if (_entity == null)
        {
            _entity = SubjectMedicationManager.SelectAuditInfo(EntityId.Value);
            PopulateNewAdministrationRouteName(_entity);
        }

        return _entity;
    }

    /// <summary>
    /// fieldName must name a pair of columns that exist as Old&lt;fieldName&gt; and
    /// New&lt;fieldName&gt;, because DataRow.IsNull throws for an unknown column. Example: OldDose
    /// 5 and NewDose 10 gives "Highlight"; an Added row with OldDose null and NewDose 10 gives "";
    /// both null gives "".
    /// </summary>
    protected string GetClass(string fieldName, AuditLogDataSet.SubjectMedicationAuditLogRow row)
    {
        string oldColumn = "Old" + fieldName;
        string newColumn = "New" + fieldName;
        object oldValue = null;
        if (!row.IsNull(oldColumn))
            oldValue = row[oldColumn];

        object newValue = null;
        if (!row.IsNull(newColumn))
            newValue = row[newColumn];

        if (row.ActionTaken== "Added" && oldValue == null && newValue != null)
            return "";

        if (oldValue == null && newValue == null)
            return "";

        if (oldValue == null || newValue == null)
            return "Highlight";

        // Equals compares the boxed column values, so two values of the same column type with
        // equal contents count as unchanged.
        if (!oldValue.Equals(newValue))
            return "Highlight";

        return "";
    }
    #endregion OVERRIDES
    #region METHODS
    /// <summary>
    /// Only the New side is filled in. The id is looked up by its string form, so id 3 uses key
    /// "3". A row whose id has no entry, or whose id is null, keeps its existing name.
    /// </summary>
    private void PopulateNewAdministrationRouteName(AuditLogDataSet.SubjectMedicationAuditLogDataTable subjectMedicationAuditLog)
    {
         foreach (AuditLogDataSet.SubjectMedicationAuditLogRow row in subjectMedicationAuditLog)
            {
                if (!row.IsNewAdministrationRouteIdNull())
                {
                    string key = row.NewAdministrationRouteId.ToString();
                    string administrationRouteName;
                    if (_administrationRoutes.TryGetValue(key, out administrationRouteName))
                    {
                        row.NewAdministrationRouteName = administrationRouteName;
                    }
                }
            }
    }

    #endregion METHODS
}
