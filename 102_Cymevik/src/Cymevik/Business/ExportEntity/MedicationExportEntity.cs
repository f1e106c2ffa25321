/*
 * A selectable leaf in the export tree that stands for one medication, and it reads and changes
 * its selection through the medication calls of an export entity set.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Business.ExportEntity;

namespace CymeVik.Business.ExportEntity
{
    public sealed class MedicationExportEntity : ExportEntityBase
    {
        /// <summary>
        /// The key is filed under the Demographic category. The entity is active, cannot be recoded
        /// and can be selected.
        /// </summary>
        public MedicationExportEntity(int entityId, string name, string dataExportName, short displayOrder)
            : base(new ExportEntityNodeKey(entityId, EntityType.Medication, VariableGroupCategory.Demographic),
                   name, dataExportName, displayOrder, true, false, true)
        {
        }

        #region ExportEntityBase Members

        public override void AddToSet(IExportEntitySet set)
        {
            set.AddMedication(EntityId, this.Name);
        }

        public override void RemoveFromSet(IExportEntitySet set)
        {
            set.RemoveMedication(EntityId);
        }

        /// <summary>
        /// The leaf's selection flag is set from whether the set already contains this medication
        /// id.
        /// </summary>
        public override void InitializeSet(IExportEntitySet set)
        {
            bool isSelected = set.ContainsMedication(EntityId);
            SetIsSelected(isSelected);
        }

        #endregion
    }
}
