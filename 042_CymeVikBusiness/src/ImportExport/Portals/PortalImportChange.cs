/*
 * Records one change from a portal import: its kind (none, add or update), two ImportAction
 * values, and the page or email template it concerns.
 */
using CymeVik.Business.Batch;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Portals;

namespace CymeVik.Business.ImportExport.Portals
{
	public class PortalImportChange {
		public enum ImportChangeType {
			None,
			Add,
			Update
		}
		public ImportChangeType ChangeType { get; private set; }
		public ImportAction EffectiveImportAction { get; private set; }
		public ImportAction ImportAction { get; private set; }
		public PortalPage Page { get; set; }
		public EmailTemplate EmailTemplate { get; set; }

		/// <summary>
		/// Leaves ChangeType at None, the first enum member, and both actions at their default
		/// value.
		/// </summary>
		public PortalImportChange() {}

		public PortalImportChange(ImportChangeType changeType, ImportAction effectiveImportAction, ImportAction importAction) {
			EffectiveImportAction = effectiveImportAction;
			ImportAction = importAction;
			ChangeType = changeType;
		}
	}
}
