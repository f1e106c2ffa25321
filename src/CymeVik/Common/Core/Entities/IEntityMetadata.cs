namespace CymeVik.Common.Core.Entities
{
#pragma warning disable 612
    /// <summary>
    /// Property metadata for the same members as IEntity; warning 612, which is about obsolete
    /// members, is turned off for this file.
    /// </summary>
    public interface IEntityMetadata
    {
        PropertyMetadata EntityId { get; }
        PropertyMetadata Name { get; }
    }
}
