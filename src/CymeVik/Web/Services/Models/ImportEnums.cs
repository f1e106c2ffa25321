/*
 * Defines two int-backed enums with None as zero; equal names carry different numbers, so casting
 * between them mismatches.
 */
namespace CymeVik.Web.Services.Models
{
    public enum ImportChangeType : int
    {
        None = 0,
        Add = 1,
        Update = 2
    }

    public enum ImportAction : int
    {
        None = 0,
        Add = 1,
        AddOrUpdate = 2,
        Update = 3
    }
}
