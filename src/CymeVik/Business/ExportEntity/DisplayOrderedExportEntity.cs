/*
 * An export entity that sorts by its display order. Entities with equal display orders compare as
 * equal.
 */
namespace CymeVik.Business.ExportEntity 
{
	using System.Data.SqlTypes;
	
	public class DisplayOrderedExportEntity : ExportEntityBase 
	{
		#region Overrides

		public DisplayOrderedExportEntity(
			ExportEntityNodeKey nodeKey,
			string name, string dataExportName,
			short displayOrder, bool isActive, bool canBeRecoded, bool isSelectable
			) :
			base(nodeKey, name, dataExportName, displayOrder, isActive, canBeRecoded, isSelectable) {
		}

		///<summary> Compares the display order to sort the values </summary> 
		public override int CompareTo(object compareObject) {
			// The cast accepts any ExportEntityBase, so this entity can be compared with other
			// kinds of export entity.
			var compareExportEntity = (ExportEntityBase) compareObject;
			
			return DisplayOrder.CompareTo(compareExportEntity.DisplayOrder);
		}
		
		#endregion
	}
}
