/*
 * Ties a medication-group dose, taken per interval, to an export set. The first constructor builds
 * a dose node in the medication-groups category with no interval. The second wraps an existing
 * entity for one fixed interval. Add, remove and initialize each run the base step first. Then
 * only a node with no children changes its own selection and adds, removes or looks up its dose in
 * the set by entity id and interval id.
 */
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ExportEntity
{
    ///<summary>
    /// An interval is treated as an entity. it represents many to many. 
    ///</summary>
    public sealed class MedicationGroupDoseExportEntity : IntervalExportEntity
    {
        public MedicationGroupDoseExportEntity(int entityId, string name, string dataExportName, short displayOrder)
            : base(new ExportEntityNodeKey(entityId, EntityType.DOSE, VariableGroupCategory.MEDICATION_GROUPS), name, dataExportName, displayOrder, true, true, true)
        {
        }

        /// <summary>
        /// The interval is passed as fixed and selectable. The base builds the node key from the
        /// wrapped entity's id, type and category plus intervalId.
        /// </summary>
        public MedicationGroupDoseExportEntity(ExportEntityBase entity, SqlInt32 intervalId, string intervalName, short displayOrder)
            : base(entity, intervalId, true, intervalName, displayOrder, true)
        {
        }

        public override void AddToSet(IExportEntitySet set)
        {
            base.AddToSet(set);
            // Only a childless node records itself in the set, so dose entries exist only for
            // leaves.
            if (Children.Count == 0)
            {
                SetIsSelected(true);
                set.AddMedicationGroupDose(EntityId, Name, IntervalId, IntervalName);
            }
        }

        public override void RemoveFromSet(IExportEntitySet set)
        {
            base.RemoveFromSet(set);
            if (Children.Count == 0)
            {
                SetIsSelected(false);
                set.RemoveMedicationGroupDose(EntityId, IntervalId);
            }
        }

        public override void InitializeSet(IExportEntitySet set)
        {
            base.InitializeSet(set);
            if (Children.Count == 0)
            {
                // Selection is read back with the same entity id and interval id pair used to add
                // and remove, which keeps the three methods consistent.
                bool isSelected = set.ContainsMedicationGroupDose(EntityId, IntervalId);
                SetIsSelected(isSelected);
            }
        }
    }
}
