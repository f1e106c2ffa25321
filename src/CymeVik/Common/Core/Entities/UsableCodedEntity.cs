/*
 * A coded entity whose HasData is an ordinary settable property, instead of the base class's
 * throwing one.
 */
namespace CymeVik.Common.Core.Entities
{
    public class UsableCodedEntity : CodedEntity
    {
        public UsableCodedEntity(int entityId, string name, string description, string code)
            : base(entityId, name, description, code)
        {
        }

        public override bool HasData { get; set; }
    }
}
