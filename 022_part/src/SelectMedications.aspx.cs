/*
 * Code-behind for a page where the user picks which customer medications belong to a project. The
 * cached customer medication table carries IsSelected and HasData flags derived from the project's
 * ProjectMedication rows. On postback the selector's choices add or delete ProjectMedication rows,
 * and the flags are recomputed. OnSave then writes the whole project through ProjectManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.MedicationsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Core.Caches;
using CymeVik.Data.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.UserControls.Medications;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Data.Xsd;
using MedicationDataSet = CymeVik.Data.Xsd.MedicationDataSet;

public partial class Projects_SelectMedications : UpdateEntityBasePage<Project>
{
    #region Public Properties

    /// <summary>
    /// On first load the flags are set from the project before the table is returned through the
    /// cache.
    /// </summary>
    public MedicationDataSet.MedicationDataTable Medications
    {
        get
        {
            if (!DataCache.Contains(MedicationDataLoaders.MedicationList))
            {
                var medications = base.DataCache.GetCachedObject<int, bool, MedicationDataSet.MedicationDataTable>(MedicationDataLoaders.MedicationList);
                SetIsSelectedAndHasData(medications);
            }

            return base.DataCache.GetCachedObject<int, bool, MedicationDataSet.MedicationDataTable>(MedicationDataLoaders.MedicationList);
        }
    }

    /// <summary>
    /// Clears every IsSelected flag first, so a medication removed from the project shows
    /// unselected. It then sets IsSelected and copies HasData only for medications with a project
    /// row not marked Deleted.
    /// </summary>
    private void SetIsSelectedAndHasData(IEnumerable<MedicationDataSet.MedicationRow> customerMedications)
    {
        foreach (var customerMedication in customerMedications)
        {
            customerMedication.IsSelected = false;
        }

        foreach (var customerMedication in customerMedications)
        {
            var projectMedication = Entity.ProjectMedication.FindByMedicationId(customerMedication.MedicationId);

            if (projectMedication != null && projectMedication.RowState != DataRowState.Deleted)
            {
                customerMedication.IsSelected = true;
                customerMedication.HasData = projectMedication.HasData;
            }
        }
    }

    #endregion

    #region Page Events

    /// <summary>
    /// Selections are applied on every postback during load, before later event handlers such as
    /// the save run.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
            UpdateProjectMedications();
    }

    #endregion

    #region UserControls
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("includeHasDataFlag", false);
        return parameters;
    }

    protected override Project GetEntity()
    {
        return DataCache.GetCachedObject<int, int, int, Project>(ProjectDataLoaders.Project);
    }

    protected List<MedicationDataSet.MedicationRow> Selector_GetData()
    {
        return Medications.ToList();
    }

    public override bool OnSave()
    {
        ProjectManager.UpdateData(this.UserId, this.Entity, null);
        return true;
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// A selected id adds a project row if none exists. An unselected id calls Delete on the
    /// existing row, which marks it Deleted or, for a row never accepted, removes it from the
    /// table. The flags are then recomputed against the cached table.
    /// </summary>
    private void UpdateProjectMedications()
    {
        IDictionary<int, bool> medicationSelections = Selector.Selection; //have to called getter once

        foreach (KeyValuePair<int, bool> selection in medicationSelections)
        {
            int medicationId = selection.Key;
            bool isSelected = selection.Value;

            if (isSelected)
            {
                AddToProjectMedicationList(medicationId);
            }
            else
            {
                var rowToDelete = Entity.ProjectMedication.FindByMedicationId(medicationId);
                if (rowToDelete != null)
                    rowToDelete.Delete();
            }
        }

        SetIsSelectedAndHasData(this.Medications);
    }

    /// <summary>
    /// Returns early when a row for the medication is already found, so repeated selections add no
    /// duplicates. A new row is stamped with the current user and project id.
    /// </summary>
    private void AddToProjectMedicationList(int medicationId)
    {
        MedicationDataSet.MedicationDataTable projectMedications = Entity.ProjectMedication;
        MedicationDataSet.MedicationRow projectMedication = projectMedications.FindByMedicationId(medicationId);

        if (projectMedication != null)
            return;

        projectMedication = projectMedications.NewMedicationRow();

        projectMedication.LastUpdateUserId = UserId;
        projectMedication.ProjectId = Entity.ProjectId.Value;
        projectMedication.MedicationId = medicationId;

        projectMedications.AddMedicationRow(projectMedication);
    }

    #endregion
}
