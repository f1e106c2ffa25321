/*
 * UsingEntity records the id, name and type of an entity. UsingEntityWithParent adds the parent
 * entity it uses or references. Equality and the hash code both use only the four ids and types
 * and ignore the names, so equal objects hash alike. CompareTo orders only by parent type and then
 * parent id. A result of 0 therefore does not mean Equals is true, because two entries under the
 * same parent compare as 0 even when they are different entities.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Entities
{
    public class UsingEntity
    {
        public UsingEntity(int entityId, string entityName, EntityType entityType)
        {
            EntityId = entityId;
            EntityName = entityName;
            EntityType = entityType;
        }

        public int EntityId { get; private set; }
        public string EntityName { get; private set; }
        public EntityType EntityType { get; private set; }

        public override string ToString()
        {
            return "EntityId: " + EntityId + ", EntityName: " + EntityName + ", EntityType: " + EntityType;
        }
    }

    /// <summary>
    /// An entity with a given type that is used by/references a different entity with another id
    /// </summary>
    public sealed class UsingEntityWithParent : UsingEntity, IEquatable<UsingEntityWithParent>, IComparable<UsingEntityWithParent>
    {
        public UsingEntityWithParent(int parentEntityId, string parentEntityName, EntityType parentEntityType, int entityId, string entityName, EntityType entityType)
            : base(entityId, entityName, entityType)
        {
            ParentEntityId = parentEntityId;
            ParentEntityName = parentEntityName;
            ParentEntityType = parentEntityType;
        }

        public int ParentEntityId { get; private set; }
        public string ParentEntityName { get; private set; }
        public EntityType ParentEntityType { get; private set; }

        public int CompareTo(UsingEntityWithParent other)
        {
            // Parent types are compared by their int values first. Example: with equal types,
            // parent ids 5 and 9 give a negative result.
            return ParentEntityType == other.ParentEntityType
                       ? ParentEntityId.CompareTo(other.ParentEntityId)
                       : ((int)ParentEntityType).CompareTo((int)other.ParentEntityType);
        }

        public bool Equals(UsingEntityWithParent other)
        {
            // Names are not compared. A null argument throws here; the object overload checks for
            // null first.
            return ParentEntityId == other.ParentEntityId
                   && ParentEntityType == other.ParentEntityType
                   && EntityId == other.EntityId
                   && EntityType == other.EntityType;
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap around on overflow instead of throwing.
            unchecked
            {
                // Example: parent id 1, parent type 2, entity id 3 and entity type 4 give
                // ((1*31+2)*31+3)*31+4 = 31810.
                var hash = ParentEntityId;
                hash = hash * 31 + (int)ParentEntityType;
                hash = hash * 31 + EntityId;
                return hash * 31 + (int)EntityType;
            }
        }

        public override bool Equals(object obj)
        {
            // Any argument that is not this type, including null, compares as not equal.
            var other = obj as UsingEntityWithParent;
            return other != null && Equals(other);
        }

        public override string ToString()
        {
            // The parent fields come first, followed by the base text for the entity.
            return "ParentEntityId: " + ParentEntityId + ", ParentEntityName: " + ParentEntityName + ", ParentEntityType: " + ParentEntityType + ", " + base.ToString();
        }
    }
}
