/*
 * Portal-import settings on top of the base user and customer ids: an optional override portal
 * value fixed at construction, and the file name, which PortalImporter overwrites just before
 * importing.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Portals;
using CymeVik.Data.Core;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Portals
{
    public class PortalImportOptions : ImportOptions
    {
        public PortalImportValue OverridePortal { get; private set; }
        public string FileName { get; set; }

        public PortalImportOptions(int userId, int customerId, PortalImportValue overridePortal, string fileName)
            : base(userId, customerId)
        {
            OverridePortal = overridePortal;
            FileName = fileName;
        }
    }
}
