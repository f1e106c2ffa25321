/*
 * Shows the audit history of one subject medication record. GetEntity loads the audit rows for
 * EntityId once, fills in each row's new administration route name from a resource list, and keeps
 * the table for the rest of the request. DataBind then binds the List view, and the markup can
 * call GetClass to flag a field as changed by comparing its Old and New columns on a row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Profile;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using App_Code;

public class SubjectMedications_History : EntityBasePage<AuditLogDataSet.SubjectMedicationAuditLogDataTable>, IDoNotEnforcePageId
{
    protected SubjectMedicationAuditLogListView List;

   public SubjectMedications_History()
   {
       ResetPageHistory = false;
       AddToHistory = false;
       ResetCache = false;
   }

    /// <summary>
    /// you need to override and perform DataBinding on your controls that are bound to the PageElementTable
    /// </summary>
    public override void DataBind()
    {
        base.DataBind();

        List.DataBind();
    }

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// The data cache gets only the global parameters; GetEntity loads the audit table itself
    /// instead of going through DataCache.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    AuditLogDataSet.SubjectMedicationAuditLogDataTable _entity;

    /// <summary>
    /// Loads once per page instance, and later calls return the same table, so route names are
    /// filled in only on the first load.
    /// </summary>
    protected override AuditLogDataSet.SubjectMedicationAuditLogDataTable GetEntity()
    {
        if (_entity == null)
        {
            var subjectCaregiversAuditLog = SubjectMedicationManager.SelectAuditInfo(EntityId.Value);
            PopulateNewAdministrationRouteName(subjectCaregiversAuditLog);
            _entity = subjectCaregiversAuditLog;
        }
        return _entity;
    }

    /// <summary>
    /// Returns the CSS class for a field's cell by reading the columns "Old"+fieldName and
    /// "New"+fieldName, with DBNull read as null. For example, with fieldName "Route", old 3 and
    /// new 4 gives "Highlight", 3 and 3 gives "", and an Added row with only a new value gives ""
    /// so that new records are not highlighted throughout.
    /// </summary>
    protected string GetClass(string fieldName, AuditLogDataSet.SubjectMedicationAuditLogRow row)
    {
        var oldFieldName = "Old" + fieldName;
        var newFieldName = "New" + fieldName;
        
        object oldValue = null;
        if (!row.IsNull(oldFieldName))
        {
            oldValue = row[oldFieldName];
        }

        object newValue = null;
        if (!row.IsNull(newFieldName))
        {
            newValue = row[newFieldName];
        }

        // This check comes before the null tests because an Added row with only a new value would
        // otherwise reach the one-sided null case and be highlighted.
        if (row.ActionTaken == "Added" && oldValue == null && newValue != null)
        {
            return "";
        }

        if (oldValue == null && newValue == null)
        {
            return "";
        }

        if (oldValue == null || newValue == null)
        {
            return "Highlight";
        }

        // Uses object.Equals, so boxed values of different types, such as an int and a long, count
        // as different.
        if (!oldValue.Equals(newValue))
        {
            return "Highlight";
        }

        return "";
    }

    /// <summary>
    /// Maps route ids, as strings, to route names and is read once when the page object is built.
    /// </summary>
    readonly IDictionary<string, string> _administrationRoutes =
                ApplicationContext.ResourceProvider.GetList<string>(ResourceType.EntityList, "AdministrationRoute");
    /// <summary>
    /// The NewAdministrationRouteId is used to obtain the description for the NewAdministrationRouteId 
    /// from the dictionary "_administrationRoutes".   
    /// </summary>
    /// <param name="subjectMedicationAuditLog">The table containing the AuditLog information</param>

    private void PopulateNewAdministrationRouteName(AuditLogDataSet.
               SubjectMedicationAuditLogDataTable subjectMedicationAuditLog)
    {
        foreach (AuditLogDataSet.SubjectMedicationAuditLogRow row in subjectMedicationAuditLog)
        {
            // Rows with no new route id, or with an id missing from the map, keep whatever
            // NewAdministrationRouteName they already had.
            if (!row.IsNewAdministrationRouteIdNull())
            {
                var routeKey = row.NewAdministrationRouteId.ToString();
                string routeName;
                if (_administrationRoutes.TryGetValue(routeKey, out routeName))
                {
                    row.NewAdministrationRouteName = routeName;
                }
            }
        } 
    }
}
