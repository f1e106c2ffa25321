/*
 * Exposes PropertyMetadata for the same two members that IEntity declares, EntityId and Name.
 */
namespace CymeVik.Common.Core.Entities
{
	public interface IEntityMetadata
	{
		PropertyMetadata EntityId { get; }
		PropertyMetadata Name { get; }
	}
}
