/*
 * Chooses an importer for an import type. Only ImportType.Portal is handled, and only when a
 * portal id is supplied. Any other type, or a portal import with a null portalId, yields null, so
 * callers must check the result before calling Run.
 */
using CymeVik.Business.ImportExport.Portals;

namespace CymeVik.Business.ImportExport.Import
{
    //--------------------------------------------------------------------
    public static class ImporterFactory
    {
        //----------------------------------------------------------------
        public static Importer GetImporter(ImportType importType,
            int customerId, int userId, int projectId, int? portalId)
        {
            switch (importType)
            {
                case ImportType.Portal:
                    if (portalId != null)
                    {
                        return new PortalImporter(
                            customerId, userId, portalId.Value);
                    }
                    // A portal import without a portal id falls through to the null return.
                    break;
            }
            return null;
        }
        //----------------------------------------------------------------
    }
    //--------------------------------------------------------------------
}
