using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Workspaces
{
    /// <summary>
    /// Describes one of the types of entities that can reside in a Workspace.
    /// </summary>
    public enum WorkspaceEntityType
    {
        /// <summary>
        /// NotSet (0) is the default. These numbers differ from EntityType's Workspace members:
        /// Chart is 3 here, while WorkspaceChart is 86 there.
        /// </summary>
        [Display(Name="Not Set")]
        NotSet = 0,
        [Display(Name="File")]
        File = 1,
        [Display(Name="Table")]
        Table = 2,
        [Display(Name="Chart")]
        Chart = 3,
        [Display(Name="Data View")]
        DataView = 4,
        [Display(Name="Report")]
        Report = 5
    }
}
