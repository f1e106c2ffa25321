/*
 * Drives the form that edits one subject medication. On first use, the Medications property turns
 * the project's medication table into MedicationEntity items under a fixed cache key. DataBind
 * adds the entity's current medication to that list if it is missing, then binds. Save copies the
 * control values back onto Entity. The unit-of-measure label shows the stored unit for a persisted
 * record, or the unit of the selected medication found in the cached list, and is rebound when the
 * selection changes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.Medications;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class SubjectMedications_Controls_Attributes : UpdateEntityUserControl<SubjectMedication>
{
    private const string MedicationListCacheKey = "Medications";

    public List<IEntity> Medications {
        get {
            // The cached list is built only when the key is absent, so later reads reuse the same
            // entries.
            if (!DataCache.Contains(MedicationListCacheKey))
            {
                var dt = DataCache.GetCachedObject<int, CymeVik.Data.Xsd.MedicationDataSet.MedicationDataTable>(
                    MedicationDataLoaders.ProjectMedicationList);

                var list = new List<IEntity>();
                foreach (var medicationRow in dt)
                {
                    var name = FormatMedicationName(medicationRow.TradeName, medicationRow.GenericName);
                    list.Add(new MedicationEntity(medicationRow.MedicationId, name, medicationRow.UnitOfMeasure));
                }

                DataCache.ReplaceCachedObject(MedicationListCacheKey, list);
            }

            return DataCache.GetCachedObject<List<IEntity>>(MedicationListCacheKey);
        }
    }

    public bool IsUpdate => EntityIdManager.IsIdForPersistedEntity(Entity.SubjectMedicationId.Value);

    public override void DataBind()
    {
        // The current medication may not be in the project list. This adds it so the selection can
        // bind, and the All check keeps it from being added twice.
        if (!Entity.MedicationId.IsNull && Medications.All(m => m.EntityId != Entity.MedicationId.Value))
        {
            var m = MedicationManager.SelectData(UserId, Entity.MedicationId.Value);
            var name = FormatMedicationName(m.TradeName, m.GenericName);
            var entity = new MedicationEntity(m.MedicationId, name, m.UnitOfMeasure);
            Medications.Add(entity);
        }

        base.DataBind();
    }

    public override void Save()
    {
        var medication = Entity;
        medication.MedicationId = (SqlInt32)TypeConvert.ChangeType<int>(Medication.SelectedValue);
        // BeginDate must have a date; reading Value on an empty nullable date throws.
        medication.BeginDate = (SqlDateTime)BeginDate.SelectedDate.Value;
        // An empty end date is stored as SqlDateTime.Null, which leaves the medication open-ended.
        medication.EndDate = EndDate.SelectedDate == null ? (SqlDateTime)SqlDateTime.Null : (SqlDateTime)EndDate.SelectedDate.Value;
        medication.MedicationDose = (SqlDecimal)TypeConvert.ChangeType<decimal>(Dose.Text);
        medication.TimesPerDay = (SqlInt32)TypeConvert.ChangeType<int>(TimesPerDay.Text);
        medication.AdministrationRouteId = (SqlInt32)TypeConvert.ChangeType<int>(AdministrationRoute.SelectedValue);
        medication.SubjectMedicationNote = Notes.Text;
    }

    protected class MedicationEntity : IEntity
    {
        public MedicationEntity(int entityId, string name, string unitOfMeasure)
        {
            EntityId = entityId;
            Name = name;
            UnitOfMeasure = unitOfMeasure;
        }

        public int EntityId { get; }
        public string Name { get; }
        public string UnitOfMeasure { get; }
    }

    protected string UnitOfMeasure
    {
        get
        {
            // A persisted record keeps its own stored unit, whatever is now selected.
            if (IsUpdate)
            {
                return Entity.UnitOfMeasure;
            }

            // Is the medication list cached?
            if (DataCache.Contains(MedicationListCacheKey))
            {
                // Get the currently selected medication
                var selectedMedicationId = Medication.SelectedValue;
                if (!string.IsNullOrEmpty(selectedMedicationId))
                {
                    // Find it in cache
                    var medicationId = int.Parse(selectedMedicationId);
                    var medications = DataCache.GetCachedObject<List<IEntity>>(MedicationListCacheKey);
                    var medication = medications.FirstOrDefault(m => m.EntityId == medicationId);
                    if (medication != null)
                    {
                        // Get unit of measure
                        var medicationEntity = (MedicationEntity) medication;
                        return medicationEntity.UnitOfMeasure;
                    }
                }
            }

            // Returns an empty unit when the list is not cached, nothing is selected, or the id is
            // not in the list.
            return string.Empty;
        }
    }

    private static string FormatMedicationName(string tradeName, string genericName)
    {
        // For example, trade name X and generic name Y give "X (Y)".
        return $"{tradeName} ({genericName})";
    }

    protected void Medication_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebinding only the label makes UnitOfMeasure be evaluated again for the new selection.
        UnitOfMeasureLabel.DataBind();
    }
}
