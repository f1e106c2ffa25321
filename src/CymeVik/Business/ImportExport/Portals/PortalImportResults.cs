/*
 * Result of a portal import: the base results plus the reported changes and a portal value, which
 * stays null when document validation fails.
 */
using System.Collections.Generic;
using CymeVik.Business.Portals;
using CymeVik.Business.ImportExport.Common;

namespace CymeVik.Business.ImportExport.Portals
{
    public class PortalImportResults : ImportResults
    {
        public IList<PortalImportChange> Changes { get; set; }
        public PortalImportValue Portal { get; private set; }

        public PortalImportResults(PortalImportValue portal, Importer importer)
            : base(importer)
        {
            Portal = portal;
        }
    }
}
