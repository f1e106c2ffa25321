namespace CymeVik.Common.Core.Entities
{
    /// <summary>
    /// An immutable pair of ID and name.
    /// </summary>
    public class EntityImpl : IEntity
    {
        public EntityImpl(int entityId, string name)
        {
            EntityId = entityId;
            Name = name;
        }

        public int EntityId { get; private set; }
        public string Name { get; private set; }
    }
}
