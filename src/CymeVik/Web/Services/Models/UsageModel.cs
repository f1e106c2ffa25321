/*
 * Response model describing what uses an entity and, when one is known, that user's parent. Each
 * side is stored as an id, name and type text.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Http Response Model for the Usage.
    /// </summary>
    public class UsageModel
    {
        public Entity UsedBy { get; set; }
        public Entity UsedByParent { get; set; }

        public UsageModel()
        {
        }

        public UsageModel(UsingEntity entity)
        {
            UsedBy = new Entity(entity);
        }

        /// <summary>
        /// Chains to the UsingEntity constructor through a cast, so UsedBy is filled first and
        /// UsedByParent is filled after it.
        /// </summary>
        public UsageModel(UsingEntityWithParent entity) : this((UsingEntity) entity)
        {
            UsedByParent = new Entity(entity.ParentEntityId, entity.ParentEntityName, entity.ParentEntityType.ToString());
        }
        /// <summary>
        /// Type holds the enum's ToString name rather than the enum, so for example a value Project
        /// becomes "Project".
        /// </summary>
        public class Entity
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Type { get; set; }

            public Entity()
            {
            }

            public Entity(UsingEntity entity)
            {
                Id = entity.EntityId;
                Name = entity.EntityName;
                Type = entity.EntityType.ToString();
            }

            /// <summary>
            /// The parent path uses this constructor because the parent id, name and type sit in
            /// separate fields.
            /// </summary>
            public Entity(int id, string name, string type)
            {
                Id = id;
                Name = name;
                Type = type;
            }
        }
    }
}
