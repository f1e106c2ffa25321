/*
 * Contract taking an import type and an export data source and returning a data source.
 */
namespace CymeVik.Business.ImportExport.Upgrade
{
    public interface IUpgrader
    {
        ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource);
    }
}
