/*
 * Adds a settable flag for whether a coded entity has data.
 */
namespace CymeVik.Common.Core.Entities
{
    public interface IReferenceableEntity : ICodedEntity
    {
        bool HasData { get; set; }
    }
}
