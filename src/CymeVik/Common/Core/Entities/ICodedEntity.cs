/*
 * Adds a read-only code string to a descriptive entity.
 */
namespace CymeVik.Common.Core.Entities
{
    public interface ICodedEntity : IDescriptiveEntity
    {
        string Code { get; }
    }
}
