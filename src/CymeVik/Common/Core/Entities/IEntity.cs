/*
 * Base contract: a read-only integer entity id and a name.
 */
namespace CymeVik.Common.Core.Entities
{
    public interface IEntity
    {
        int EntityId { get; }
        string Name { get; }
    }
}
