/*
 * Contract mapping an import type and export file data to a data source.
 */
namespace CymeVik.Business.ImportExport.Upgrade
{
    public interface IUpgrader
    {
        ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource);
    }
}
