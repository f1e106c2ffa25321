using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.ImportExport.Common;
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
            public PortalImportChange.ImportChangeType ChangeType { get; set; }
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
                ChangeType = change.ChangeType;
                ImportAction = change.ImportAction;
                EffectiveImportAction = change.EffectiveImportAction;
                PageCode = change.Page?.Code;
                PageName = change.Page?.Name;
                EmailTemplateType = change.EmailTemplate?.EmailTemplateType.ToString();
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
