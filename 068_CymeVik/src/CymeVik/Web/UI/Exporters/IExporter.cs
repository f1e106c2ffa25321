/*
 * Contract for exporters that write a named data set to a file of a given output type and return
 * its stream.
 */
using System.IO;
using System.Web;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;

using CymeVik.Common.Core.Utility;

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
