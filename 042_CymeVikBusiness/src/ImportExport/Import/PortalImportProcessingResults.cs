/*
 * Extends import processing results with the portal id and a list of portal import changes.
 */
using System.Collections.Generic;
using CymeVik.Business.ImportExport.Portals;

namespace CymeVik.Business.ImportExport.Import
{
    public class PortalImportProcessingResults : ImportProcessingResults
    {
        public int? PortalId { get; set; }
        public IList<PortalImportChange> Changes { get; set; }
    }
}
