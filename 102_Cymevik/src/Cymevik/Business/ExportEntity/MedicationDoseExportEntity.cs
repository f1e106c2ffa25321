/*
 * Represents a medication dose in a data export tree, either as a top-level node or tied to an
 * interval, and keeps its selection flag in step with an export set. Each set method runs the base
 * behaviour first; then only a node with no children touches the set, keyed by entity ID and
 * interval ID.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ExportEntity
{
	public sealed class MedicationDoseExportEntity : IntervalExportEntity
	{
		/// <summary>
		/// This constructor is used to add a top level entity to the export.
		/// </summary>
		public MedicationDoseExportEntity(int entityId, string name, string dataExportName, short displayOrder)
			: base(new ExportEntityNodeKey(entityId, EntityType.MedicationDose, VariableGroupCategory.Medication), 
				   name, dataExportName, displayOrder, true, true, true)
		{
		}


		public MedicationDoseExportEntity(ExportEntityBase entity, System.Data.SqlTypes.SqlInt32 intervalId,
						string intervalName, short displayOrder) : base(entity, intervalId, true, intervalName, displayOrder, true)
		{
		}


		public override void AddToSet(IExportEntitySet set)
		{
			base.AddToSet (set);

            // A node with children relies on the base call alone and adds nothing here.
            if (this.Children.Count == 0)
            {
                this.SetIsSelected(true);
                set.AddMedicationDose(this.EntityId, this.Name, this.IntervalId, this.IntervalName);
            }
		}


		public override void RemoveFromSet(IExportEntitySet set)
		{
			base.RemoveFromSet (set);

            if (this.Children.Count == 0)
            {
                this.SetIsSelected(false);
                set.RemoveMedicationDose(this.EntityId, this.IntervalId);
            }    
		}


		public override void InitializeSet(IExportEntitySet set)
		{
			base.InitializeSet (set);

            if (this.Children.Count == 0)
            {
                // Reads the set rather than changing it, so the flag reflects doses already stored
                // under this entity and interval.
                bool isSelected = set.ContainsMedicationDose(this.EntityId, this.IntervalId);
                this.SetIsSelected(isSelected);
            }
		}
	}
}
