namespace CymeVik.Business.Workspaces {
    using CymeVik.Common.Core.Entities;

    /// <summary>Workspace descriptive entity wrapper.</summary> 
    public class WorkspaceDescriptiveEntity : DescriptiveEntity {
        /// <summary>Initializes a new instance of the <see cref="WorkspaceDescriptiveEntity"/> class.</summary> 
        public WorkspaceDescriptiveEntity(int workspaceId, int entityId, string name, string description)
            : base(entityId, name, description) {
            // Only the workspace id is stored here; id, name and description go to the base class.
            WorkspaceId = workspaceId;
        }

        /// <summary>Gets the workspace ID.</summary> 
        public int WorkspaceId { get; private set; }
    }
}
