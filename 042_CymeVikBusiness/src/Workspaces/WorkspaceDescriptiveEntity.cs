/*
 * Adds the owning workspace id to a descriptive entity; the id is set once in the constructor and
 * is read-only to other classes.
 */
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Workspaces
{
    public class WorkspaceDescriptiveEntity : DescriptiveEntity
    {
        public WorkspaceDescriptiveEntity(int workspaceId, int entityId, string name, string description) :
            base(entityId, name, description)
        {
            WorkspaceId = workspaceId;
        }

        public int WorkspaceId { get; private set; }
    }
}
