/*
 * Holds an entity's id, name, description and code, which are settable only inside the class.
 * HasData throws NotSupportedException on read and write unless a subclass overrides it, as
 * UsableCodedEntity does.
 */
namespace CymeVik.Common.Core.Entities
{
    public class CodedEntity : ICodedEntity
    {
        public CodedEntity(int entityId, string name, string description, string code)
        {
            EntityId = entityId;
            Name = name;
            Description = description;
            Code = code;
        }

        public int EntityId { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string Code { get; private set; }

        public virtual bool HasData
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }
    }
}
