/*
 * Lets the user choose which of the customer's medications belong to a project. The page entity is
 * the project's medication table. The customer medication list from the DataCache gets its
 * IsSelected and HasData flags from matching rows in that entity. On postback, Page_Load adds or
 * deletes entity rows to match the selector's checked states and then sets the flags again. OnSave
 * sends the entity's pending row changes to ProjectMedicationManager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.ProjectsNS;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class Projects_SelectMedications : UpdateEntityBasePage<MedicationDataSet.MedicationDataTable>
{
    protected Medications_Controls_Selector Selector;

    /// <summary>
    /// The flags are set only when the cached list is first loaded. Later reads return the cached
    /// table as the last call to SetIsSelectedAndHasData left it.
    /// </summary>
    public MedicationDataSet.MedicationDataTable Medications
    {
        get
        {
            if (!DataCache.Contains(MedicationDataLoaders.MedicationList))
            {
                MedicationDataSet.MedicationDataTable customerMedications = DataCache.GetCachedObject<int, bool, MedicationDataSet.MedicationDataTable>(MedicationDataLoaders.MedicationList);

                SetIsSelectedAndHasData(customerMedications);
            }

            return DataCache.GetCachedObject<int, bool, MedicationDataSet.MedicationDataTable>(MedicationDataLoaders.MedicationList);
        }
    }

    /// <summary>
    /// Every row is first set to not selected. A medication whose entity row is missing or marked
    /// Deleted stays unchecked, and its HasData is left unchanged.
    /// </summary>
    private void SetIsSelectedAndHasData(IEnumerable<MedicationDataSet.MedicationRow> customerMedications)
    {
        foreach (MedicationDataSet.MedicationRow row in customerMedications)
        {
            row.IsSelected = false;
            MedicationDataSet.MedicationRow projectMedication = Entity.FindByMedicationId(row.MedicationId);

            if (projectMedication != null && projectMedication.RowState != DataRowState.Deleted)
            {
                row.IsSelected = true;
                row.HasData = projectMedication.HasData;
            }
        }
    }

    #region Events
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (IsPostBack)
        {
            UpdateProjectMedications();
        }
    }
    #endregion

    #region Data Cache Handlers

    /// <summary>
    /// Add throws if the global parameters already contain includeHasDataFlag.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("includeHasDataFlag", false);
        return parameters;
    }

    protected override MedicationDataSet.MedicationDataTable GetEntity()
    {
        return DataCache.GetCachedObject<int, MedicationDataSet.MedicationDataTable>(MedicationDataLoaders.ProjectMedicationList);
    }

    protected List<MedicationDataSet.MedicationRow> Selector_GetData()
    {
        return Medications.ToList();
    }
    #endregion

    /// <summary>
    /// Returns true on every call; the manager receives the table with all its added and deleted
    /// rows.
    /// </summary>
    public override bool OnSave()
    {
        ProjectMedicationManager.UpdateData(Entity);
        return true;
    }

    /// <summary>
    /// Each selection entry pairs a medication id with its checked state. Checked ids are added and
    /// unchecked ids are deleted, and the flags on the customer list are then set again to match.
    /// </summary>
    private void UpdateProjectMedications()
    {
        foreach (var projectMedication in Selector.Selection)
        {
            int medicationId = projectMedication.Key;

            if (projectMedication.Value)
            {
                AddToProjectMedicationList(medicationId);
            }
            else
            {
                MedicationDataSet.MedicationRow row = Entity.FindByMedicationId(medicationId);

                // Delete marks an existing row for deletion on save. It removes a row that was
                // added earlier and not yet accepted.
                if (row != null)
                    row.Delete();
            }
        }

        SetIsSelectedAndHasData(Medications);
    }

    /// <summary>
    /// Skips medications that already have a row, so checking a medication twice adds no duplicate.
    /// A new row takes its user, project and medication ids from the page.
    /// </summary>
    private void AddToProjectMedicationList(int medicationId)
    {
        MedicationDataSet.MedicationDataTable projectMedication = Entity;

        MedicationDataSet.MedicationRow row = projectMedication.FindByMedicationId(medicationId);

        if (row != null)
            return;

        row = projectMedication.NewMedicationRow();

        row.LastUpdateUserId = UserId;
        row.ProjectId = ProjectId.Value;
        row.MedicationId = medicationId;
        projectMedication.AddMedicationRow(row);
    }
}
