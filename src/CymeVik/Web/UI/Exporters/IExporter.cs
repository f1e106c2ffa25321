/*
 * Contract for exporters that name the output file and write the export to a FileStream they
 * return.
 */
using System.IO;

namespace CymeVik.Web.UI.Exporters
{
    public interface IExporter
    {
        string DataSetName { get; }

        string FileName { get; }

        OutputFileTypeEnum OutputType { get; }

        FileStream ExportToFile();
    }
}
