/*
 * Holds options for a portal import: the user and customer ids passed to the ImportOptions base, a
 * PortalImportValue choice fixed at construction, and a file name that can be changed later.
 */
using CymeVik.Business.ImportExport.DataDictionary;

namespace CymeVik.Business.ImportExport.Portals
{
    public class PortalImportOptions : ImportOptions
    {
        #region PropertyBlock

        public PortalImportValue OverridePortal { get; private set; }

        public string FileName { get; set; }

        #endregion

        #region ConstructorBlock

        public PortalImportOptions(int userId, int customerId, PortalImportValue overridePortal, string fileName)
            : base(userId, customerId)
        {
            OverridePortal = overridePortal;
            FileName = fileName;
        }

        #endregion

    }
}
