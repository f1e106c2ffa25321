/*
 * Exposes a static Upgrade entry point that takes an export file path.
 */
namespace CymeVik.Business.RawImportExport
{
    public static class RawExportUpgrader
    {
        public static void Upgrade(string exportFile)
        {
        }
    }
}
