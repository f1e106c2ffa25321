/*
 * Contract for enum-like objects exposing an integer id and a name.
 */
namespace CymeVik.Common.Core.Enums
{
    public interface ITypeSafeEnum
    {
        int Id { get; }
        string Name { get; }
    }
}
