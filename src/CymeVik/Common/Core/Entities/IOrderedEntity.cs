/*
 * Exposes a settable integer display order plus a nullable double counterpart.
 */
namespace CymeVik.Common.Core.Entities
{
    public interface IOrderedEntity
    {
        int DisplayOrder { get; set; }
        double? DisplayOrderNew { get; set; }
    }
}
