using System.IO;

namespace CymeVik.Web.UI.Exporters {
    /// <summary>
    /// An exporter is a class that knows how to export a dataset (DataSetExporter property) to some
    /// binary file. 
    /// </summary>
    public interface IExporter {
        
        /// <summary>
        /// Gets the dataset name for the data being exported. This may be used by the infrastructure
        /// to dynamically figure out information about the object to be exported (database table name,
        /// .net type, etc)
        /// </summary>
        string DataSetName { get; }

        /// <summary>
        /// Export the contents of the output file name to disk.
        /// </summary>
        FileStream ExportToFile();

        /// <summary>
        /// Gets the output file name for the output of this exporter
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Gets the type of file the exporter will output for the data
        /// </summary>
        OutputFileTypeEnum OutputType { get; }
    }
}
