/*
 * Holds plain settable properties describing a workspace for display.
 */
namespace CymeVik.Business.Workspaces {
	public class DisplayWorkspace {

		public string Description { get; set; }
		public int EntityId { get; set; }
		public bool IsActive { get; set; }
		public bool IsPublic { get; set; }
		public string Name { get; set; }
		public int ProjectCount { get; set; }
	}
}
