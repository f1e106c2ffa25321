/*
 * Describes one step a script run reports: the kind of action, the object type, a name such as a
 * patch version, and an optional description.
 */
namespace CymeVik.Common.Core.Db
{
    public class SqlScriptProcessorAction
    {
        public SqlAction SqlAction { get; private set; }
        public SqlObjectType ObjectType { get; private set; }
        private string Description { get; set; }
        public string Name { get; private set; }


        public SqlScriptProcessorAction(SqlAction sqlAction, SqlObjectType objectType, string name)
        {
            SqlAction = sqlAction;
            ObjectType = objectType;
            Name = name;
        }

        public SqlScriptProcessorAction(SqlAction sqlAction, SqlObjectType objectType, string name, string description)
        {
            SqlAction = sqlAction;
            ObjectType = objectType;
            Name = name;
            Description = description;
        }

        public override string ToString()
        {
            // A null Description formats as empty, leaving a trailing space.
            return string.Format("{0} {1} {2} {3}", SqlAction, ObjectType, Name, Description);
        }
    }
}
