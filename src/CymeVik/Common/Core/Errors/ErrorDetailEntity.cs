/*
 * Pairs an entity type with a name to describe an entity in an error; ToString yields a form such
 * as [Type: (X), Name: (Y)].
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
            return string.Format("[Type: ({0}), Name: ({1})]", Type, Name);
        }
    }
}
