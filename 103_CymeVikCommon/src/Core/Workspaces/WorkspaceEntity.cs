/*
 * Plain data holder for a workspace entity: an integer id, a type, a code and a name, all set
 * through the constructor.
 */
namespace CymeVik.Common.Core.Workspaces
{
    public class WorkspaceEntity
    {
        public int EntityId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public WorkspaceEntityType Type { get; set; }

        public WorkspaceEntity( int entityId, WorkspaceEntityType type, string code, string name )
        {
            EntityId = entityId;
            Type = type;
            Code = code;
            Name = name;
        }
    }
}
