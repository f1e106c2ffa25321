/*
 * Represents a medication group as a node in an export selection and keeps its selected flag in
 * step with an IExportEntitySet. Adding and removing go by EntityId. InitializeSet marks the node
 * selected exactly when the set already contains that id.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ExportEntity
{
	public class MedicationGroupExportEntity : ExportEntityBase
	{
		public MedicationGroupExportEntity(int entityId, string name, string dataExportName, short displayOrder)
			: base(new ExportEntityNodeKey(entityId, EntityType.MedGroup, VariableGroupCategory.Compliance), name, dataExportName, displayOrder, true, false, true)
		{
		}

		public MedicationGroupExportEntity(ExportEntityBase entity, short displayOrder, bool isSelectable)
			: base(entity, entity.EntityNodeKey, displayOrder, isSelectable)
		{
		}

		public override void AddToSet(IExportEntitySet set)
		{
			set.AddMedicationGroup(EntityId, Name);
		}

		public override void RemoveFromSet(IExportEntitySet set)
		{
			set.RemoveMedicationGroup(EntityId);
		}

		public override void InitializeSet(IExportEntitySet set)
		{
			bool selected = set.ContainsMedicationGroup(EntityId);
			SetIsSelected(selected);
		}
	}
}
