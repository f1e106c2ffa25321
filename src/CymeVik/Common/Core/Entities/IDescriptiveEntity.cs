/*
 * Adds a read-only description to the base entity contract.
 */
namespace CymeVik.Common.Core.Entities
{
    public interface IDescriptiveEntity : IEntity
    {
        string Description { get; }
    }
}
