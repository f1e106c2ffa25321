/*
 * Three project import formats numbered from 1, so the default 0 matches no member.
 */
namespace CymeVik.Business.ImportExport.Projects
{
    public enum ProjectImportType
    {
        DataDictionary = 1,
        Raw = 2,
        Xml = 3
    }
}
