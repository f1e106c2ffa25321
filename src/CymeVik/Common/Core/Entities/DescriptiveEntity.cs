/*
 * Holds an entity's id, name and description, which are set once through the constructor and
 * readable through IDescriptiveEntity.
 */
namespace CymeVik.Common.Core.Entities
{
    public class DescriptiveEntity : IDescriptiveEntity
    {
        public DescriptiveEntity(int entityId, string name, string description)
        {
            EntityId = entityId;
            Name = name;
            Description = description;
        }

        public int EntityId { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
    }
}
