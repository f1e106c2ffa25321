/*
 * Project import formats numbered from one, so the default zero names none.
 */
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.ImportExport.Projects
{
    public enum ProjectImportType
    {
        DataDictionary = 1,
        Raw = 2,
        Xml = 3
    }
}
