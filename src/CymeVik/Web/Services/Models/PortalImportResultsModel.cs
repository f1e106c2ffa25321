using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.ImportExport.Portals;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// What a portal import did (or, analysed, would do): the portal, each page and email
    /// template change, and the errors.
    /// </summary>
    public class PortalImportResultsModel
    {
        /// <summary>
        /// One page or email template the import adds or updates.
        /// </summary>
        public class ChangeModel
        {
            public ImportChangeType ChangeType { get; set; }
            public ImportAction ImportAction { get; set; }
            public ImportAction EffectiveImportAction { get; set; }
            public string PageCode { get; set; }
            public string PageName { get; set; }
            public string EmailTemplateType { get; set; }

            public ChangeModel()
            {
            }

            public ChangeModel(PortalImportChange change)
            {
                // The model enums number their values differently, so they are matched by name.
                ChangeType = (ImportChangeType)Enum.Parse(typeof(ImportChangeType), change.ChangeType.ToString());
                ImportAction = ToModel(change.ImportAction);
                EffectiveImportAction = ToModel(change.EffectiveImportAction);
                PageCode = change.Page?.Code;
                PageName = change.Page?.Name;
                EmailTemplateType = change.EmailTemplate?.EmailTemplateType.ToString();
            }

            /// <summary>
            /// AddOrUpdateOverride, which the model enum lacks, is still an add-or-update.
            /// </summary>
            private static ImportAction ToModel(CymeVik.Business.ImportExport.Common.ImportAction action)
            {
                return action == CymeVik.Business.ImportExport.Common.ImportAction.AddOrUpdateOverride
                    ? ImportAction.AddOrUpdate
                    : (ImportAction)Enum.Parse(typeof(ImportAction), action.ToString());
            }
        }

        public string FileName { get; set; }
        public bool Upgraded { get; set; }
        public long ProcessingMilliseconds { get; set; }
        public PortalImportOptionsModel.PortalValueModel Portal { get; set; }
        public IList<ChangeModel> Changes { get; set; }
        public IList<CymeVikError> Errors { get; set; }

        public PortalImportResultsModel()
        {
        }

        public PortalImportResultsModel(PortalImportResults results)
        {
            FileName = results.FileName;
            Upgraded = results.Upgraded;
            ProcessingMilliseconds = results.ProcessingMilliseconds;
            Portal = results.Portal == null ? null : new PortalImportOptionsModel.PortalValueModel(results.Portal);
            Changes = (results.Changes ?? new List<PortalImportChange>()).Select(c => new ChangeModel(c)).ToList();
            Errors = results.Errors ?? new List<CymeVikError>();
        }
    }
}
