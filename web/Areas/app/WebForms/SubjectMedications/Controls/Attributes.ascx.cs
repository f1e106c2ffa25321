/*
 * Edit control for one subject medication. ProjectMedications builds a cached, name-sorted list of
 * the project's medications for the dropdown. DataBind adds the stored medication to that list
 * when it is not among them. Validate requires a begin date and a medication, and Save copies the
 * control values onto Entity. UnitOfMeasure shows the stored unit when editing and, when adding,
 * looks up the selected medication in the cached list; a change of selection rebinds only the unit
 * label.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using CymeVik.Business.MedicationsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Controls.Input.Generic;

public class SubjectMedications_Controls_Attributes : UpdateEntityUserControl<SubjectMedication>
{
    #region DATACACHE KEYS

    private const string MedicationListCacheKey = "Medications";

    #endregion

    #region CONTROL MAPPING

    protected EntityDrop Medication;
    protected DatePicker BeginDate;
    protected DatePicker EndDate;
    protected System.Web.UI.WebControls.Label UnitOfMeasureLabel;
    protected TextBox Dose;
    protected TextBox TimesPerDay;
    protected ResourceDrop AdministrationRoute;
    protected TextArea Notes;
    protected TextArea ChangeReason;

    #endregion

    #region PARAMETERS

    /// <summary>
    /// Each entry is named "Trade (Generic)" and sorted case-insensitively in the current culture,
    /// so "aspirin (x)" comes before "Beta (y)". The list is built only when the cache key is
    /// missing.
    /// </summary>
    public List<IEntity> ProjectMedications
    {
        get
        {
            if (!DataCache.Contains(MedicationListCacheKey))
            {
                MedicationDataSet.MedicationDataTable medications =
                    DataCache.GetCachedObject(MedicationDataLoaders.ProjectMedicationList);

                List<IEntity> medicationEntities = new List<IEntity>();
                foreach (MedicationDataSet.MedicationRow medication in medications)
                {
                    string name = FormatMedicationName(medication.TradeName, medication.GenericName);

                    medicationEntities.Add(new MedicationEntity(medication.MedicationId, name, medication.UnitOfMeasure));
                }

                medicationEntities = medicationEntities.OrderBy(m => m.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
                DataCache.ReplaceCachedObject(MedicationListCacheKey, medicationEntities);
            }

            return DataCache.GetCachedObject<List<IEntity>>(MedicationListCacheKey);
        }
    }

    public bool IsUpdate
    {
        get { return EntityIdManager.IsIdForPersistedEntity(Entity.SubjectMedicationId); }
    }

    protected class MedicationEntity : IEntity
    {
        public int EntityId { get; private set; }
        public string Name { get; private set; }
        public string UnitOfMeasure { get; private set; }

        public MedicationEntity(int entityId, string name, string unitOfMeasure)
        {
            EntityId = entityId;
            Name = name;
            UnitOfMeasure = unitOfMeasure;
        }
    }

    #endregion

    #region OVERRIDES

    /// <summary>
    /// A medication that is persisted but no longer in the project list is loaded by id and added,
    /// so an existing record can still show its own medication. This happens before base.DataBind
    /// binds the controls.
    /// </summary>
    public override void DataBind()
    {
        int medicationId = Entity.MedicationId;

        if (EntityIdManager.IsIdForPersistedEntity(medicationId)
            && !ProjectMedications.Any(m => m.EntityId == medicationId))
        {
            Medication medication = MedicationManager.SelectData(UserId, medicationId);
            string name = FormatMedicationName(medication.TradeName, medication.GenericName);

            MedicationEntity medicationEntity = new MedicationEntity(medication.MedicationId, name, medication.UnitOfMeasure);
            ProjectMedications.Add(medicationEntity);
        }

        base.DataBind();
    }

    /// <summary>
    /// An empty begin date keeps the current value, while an empty end date sets EndDate to
    /// whatever SelectedDate returns.
    /// </summary>
    public override void Save()
    {
        SubjectMedication medication = Entity;

        medication.MedicationId = TypeConvert.ChangeType<int>(Medication.SelectedValue);
        medication.BeginDate = BeginDate.SelectedDate ?? medication.BeginDate;
        medication.EndDate = EndDate.SelectedDate;
        medication.Dose = TypeConvert.ChangeType<double>(Dose.Text);
        medication.TimesPerDay = TypeConvert.ChangeType<int>(TimesPerDay.Text);
        medication.AdministrationRouteId = TypeConvert.ChangeType<int>(AdministrationRoute.SelectedValue);
        medication.Note = Notes.Text;
    }

    /// <summary>
    /// The checks stop at the first failure, so a missing begin date hides a missing medication
    /// until the next attempt.
    /// </summary>
    public override bool Validate()
    {
        if (!BeginDate.SelectedDate.HasValue)
        {
            string fieldName = ApplicationContext.ResourceProvider.GetText(ResourceType.Label, "BeginDate");
            Page.Validators.Add(new FailedValidation("Entity.Required", fieldName));
            return false;
        }

        string selectedValue = Medication.SelectedValue;
        if (string.IsNullOrEmpty(selectedValue))
        {
            string fieldName = ApplicationContext.ResourceProvider.GetText(ResourceType.Label, "Medication");
            FailedValidation validation = new FailedValidation("Entity.Required", fieldName);
            Page.Validators.Add(validation);
            return false;
        }

        return base.Validate();
    }

    #endregion

    #region DATA ACCESS METHODS

    /// <summary>
    /// When adding, the unit is found only if the medication list is already cached and a value is
    /// selected; otherwise the result is "". The cast relies on the list holding MedicationEntity
    /// items, which both builders in this control add.
    /// </summary>
    protected string UnitOfMeasure
    {
        get
        {
            if (IsUpdate)
                return Entity.UnitOfMeasure;

            if (DataCache.Contains(MedicationListCacheKey))
            {
                string medicationId = Medication.SelectedValue;

                if (!string.IsNullOrEmpty(medicationId))
                {
                    int medId = int.Parse(medicationId);
                    var medications = DataCache.GetCachedObject<List<IEntity>>(MedicationListCacheKey);

                    IEntity entity = medications
                        .Where(m => m.EntityId == medId)
                        .FirstOrDefault();

                    if (entity != null)
                    {
                        return ((MedicationEntity)entity).UnitOfMeasure;
                    }
                }
            }

            return "";
        }
    }

    #endregion

    #region HELPER METHODS

    /// <summary>
    /// Example: "Brand" and "generic" give "Brand (generic)". A null part is formatted as empty
    /// text.
    /// </summary>
    private static string FormatMedicationName(string tradeName, string genericName)
    {
        return string.Format("{0} ({1})", tradeName, genericName);
    }

    #endregion

    #region EVENT HANDLERS

    protected void Medication_SelectedIndexChanged(object sender, EventArgs e)
    {
        UnitOfMeasureLabel.DataBind();
    }

    #endregion

}
