using System.IO;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets.Export.Exporter
{
    /// <summary>
    /// The CSVExporter takes data in the DataSetCrossTabData
	/// structure and writes to a CSV.
    /// </summary>
    public class CsvExporter : CsvDataWriter
    {
        /// <summary>
		/// Writes data in the passed in DataSetCrossTabData structure to a csv.
        /// </summary>
		/// <param name="data">The data structure containing the data to write to csv.</param>
		/// <returns>A temporary file stream that contains the csv data.</returns>
        public FileStream Export(DataSetCrossTabData data)
        {
            // The caller owns the returned stream and must dispose it. The writer is flushed but
            // deliberately not disposed, because disposing it would also close the stream.
            FileStream fs = FileUtils.GetTemporaryFileStream();
            StreamWriter writer = new StreamWriter(fs);

            WriteDataHeaderLine(writer, data);
            // int.MaxValue acts as the row limit, so every row is written.
            AddData(writer, data, int.MaxValue);

            // Without this flush, buffered text would never reach the stream before it is
            // returned.
            writer.Flush();
            // The stream's position is left at the end of the written data, so a reader must seek
            // to the start first.
            return fs;
        }
    }
}
