/*
 * Plain data holder describing a workspace for display: six auto-properties with no checks, no
 * mapping attributes and no notifications.
 */
namespace CymeVik.Business.Workspaces
{
    public class DisplayWorkspace
    {
        #region Public Properties

        public string Description { get; set; }

        public int EntityId { get; set; }

        public bool IsActive { get; set; }

        public bool IsPublic { get; set; }

        public string Name { get; set; }

        public int ProjectCount { get; set; }

        #endregion Public Properties
    }
}
