namespace CymeVik.Common.Core.Entities
{
	/// <summary>
	/// Root of the entity interfaces; both of its members are read-only.
	/// </summary>
	public interface IEntity
	{
		///<summary>The unique Id of this object.  Must be unique across all entities.</summary>
		int EntityId { get; }
		
		///<summary>The name of this object.  Used often in lists.</summary>
		string Name { get; }
	}
}
