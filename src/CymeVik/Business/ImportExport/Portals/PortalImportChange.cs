/*
 * Records one change that a portal import reports: whether a page or email template is added,
 * updated or left unchanged, together with the requested and the effective import action, plus the
 * page or template it concerns.
 */
using CymeVik.Business.Batch;
using CymeVik.Business.Portals;
using CymeVik.Business.ImportExport.Common;

namespace CymeVik.Business.ImportExport.Portals
{
    public class PortalImportChange
    {
        public enum ImportChangeType
        {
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
        /// Leaves ChangeType at None and both actions at their default values; only Page and
        /// EmailTemplate can be set afterwards.
        /// </summary>
        public PortalImportChange()
        {
        }

        public PortalImportChange(ImportChangeType changeType, ImportAction effectiveImportAction, ImportAction importAction)
        {
            ChangeType = changeType;
            EffectiveImportAction = effectiveImportAction;
            ImportAction = importAction;
        }
    }
}
