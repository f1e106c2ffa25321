/*
 * Holds an entity type and a name as settable properties, and ToString renders them as "[Type:
 * (T), Name: (N)]".
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    public class ErrorDetailEntity
    {
        public EntityType Type { get; set; }
        public string Name { get; set; }

        public ErrorDetailEntity(EntityType type, string name)
        {
            Type = type;
            Name = name;
        }

        public override string ToString()
        {
            return $"[Type: ({Type}), Name: ({Name})]";
        }
    }
}
