/*
 * Code-behind for a page where checkboxes pick which customer medications belong to the current
 * project. The project's medication table is the page Entity, and the customer list in Medications
 * is marked with IsSelected and HasData from it. On each postback, Page_Load reads the Selector's
 * checked/unchecked map, adds or deletes rows in Entity to match, and refreshes the flags. OnSave
 * then writes Entity through ProjectMedicationManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Medications;
using CymeVik.Business.ProjectsNS;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.DataLists;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages.WorkflowPages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Common.Core.Applications;
using System.Collections;
using Telerik.Web.UI;

public partial class Projects_SelectMedications : UpdateEntityBasePage<MedicationDataSet.MedicationDataTable>
{
    /// <summary>
    /// Shows all customer defined medications for the data grid.
    /// </summary>
    public MedicationDataSet.MedicationDataTable Medications
    {
        get
        {
            // The flags are stamped only when the customer list is not yet cached; later reads
            // return the cached table as it is.
            if (!DataCache.Contains(MedicationDataLoaders.MedicationList))
            {
                MedicationDataSet.MedicationDataTable medications = DataCache.GetCachedObject<int, bool, MedicationDataSet.MedicationDataTable>(MedicationDataLoaders.MedicationList);
                SetIsSelectedAndHasData(medications);
            }

            return DataCache.GetCachedObject<int, bool, MedicationDataSet.MedicationDataTable>(MedicationDataLoaders.MedicationList);
        }
    }

    /// <summary>
    /// Resets IsSelected on every customer row, then sets it and copies HasData wherever the
    /// project has a row with the same MedicationId; for example, customer medications 1, 2 and 3
    /// with a project row for 2 leave only row 2 selected.
    /// </summary>
    private void SetIsSelectedAndHasData(IEnumerable<MedicationDataSet.MedicationRow> customerMedications)
    {
        foreach (var customerMedication in customerMedications)
        {
            customerMedication.IsSelected = false;

            var upm = Entity.FindByMedicationId(customerMedication.MedicationId);
            if (upm != null)
            {
                customerMedication.IsSelected = true;
                customerMedication.HasData = upm.HasData;
            }
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on postback before control events, so Entity reflects the latest checkbox state
        // before later handlers on the same request.
        if (IsPostBack)
        {
            UpdateProjectMedications();
        }
    }

    #region cache initialization
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        // Adds includeHasDataFlag = false to the global parameters handed to the loaders.
        parameters.Add("includeHasDataFlag", false);
        return parameters;
    }    
    #endregion cache initialization

    protected override MedicationDataSet.MedicationDataTable GetEntity()
    {
        // The entity is the project's medication table from the project medication loader,
        // distinct from the customer list in Medications.
        return DataCache.GetCachedObject<int, MedicationDataSet.MedicationDataTable>(MedicationDataLoaders.ProjectMedicationList);
    }

    protected List<MedicationDataSet.MedicationRow> Selector_GetData()
    {
        return Medications.ToList();
    }

    public override bool OnSave()
    {
        // Writes the pending row additions and deletions in Entity, then reports success by
        // returning true.
        ProjectMedicationManager.UpdateData(Entity);
        return true;
    }

    /// <summary>
    /// Figures out which items were checked and automatically loads them
    /// into the project medication list. Items that are unchecked are
    /// removed from the project medication list.
    /// </summary>
    private void UpdateProjectMedications()
    {
        //iterate thru entries list and insert newly checked items into the project medication list
        var history = Selector.Selection;

        // Selection maps a medication id to its checked state; checked ids are added once, and
        // unchecked ids have any matching project row deleted.
        foreach (KeyValuePair<int, bool> medication in history)
        {
            int id = medication.Key;

            if (medication.Value)
            {
                AddToProjectMedicationList(id);
            }
            else
            {
                var upm = Entity.FindByMedicationId(id);
                if (upm != null)
                {
                    // DataRow.Delete only marks the row in the table; the stored change happens
                    // when OnSave writes the table.
                    upm.Delete();
                }
            }
        }

        // Resynchronises the customer list flags with the updated project table.
        SetIsSelectedAndHasData(Medications);
    }

    private void AddToProjectMedicationList(int medicationId)
    {
        //see if the medication is already in the collection
        MedicationDataSet.MedicationDataTable dataTable = this.Entity;
        // An existing row is left untouched, so re-checking an already selected medication adds no
        // duplicate.
        var rowMatch = dataTable.FindByMedicationId(medicationId);
        if (rowMatch != null)
        {
            return;
        }

        // New rows carry the current user, project and medication ids.
        MedicationDataSet.MedicationRow newRow = dataTable.NewMedicationRow();
        newRow.LastUpdateUserId = UserId;
        newRow.ProjectId = (int)ProjectId;
        newRow.MedicationId = medicationId;
        dataTable.AddMedicationRow(newRow);
    }
}
