namespace CymeVik.Common.Core.Entities
{
	/// <summary>
	/// The interface IOrderedEntity provides a common way of ordering a list of entities.
	/// </summary>
	public interface IOrderedEntity
	{

		/// <summary>Identifies where in an ordered list this entity should show up.</summary>
		int DisplayOrder { get; set; }

		///<summary>
		/// DisplayOrderNew is a nullable double that is being added as an alternative to DisplayOrder.  It will
		/// be used during datascript generation and script consolidation so that entities can be ordered in
		/// between two other entities.
		/// </summary>
		double? DisplayOrderNew { get; set; }
	}
}
