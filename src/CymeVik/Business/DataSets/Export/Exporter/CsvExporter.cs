/*
 * Writes a dataset's header and all its rows as CSV to a temporary file, with no cap on text
 * length, and returns the still-open stream.
 */
using System.IO;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets.Export.Exporter
{
    public class CsvExporter : CsvDataWriter
    {
        public FileStream Export(DataSetCrossTabData data)
        {
            FileStream outputStream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            var sr = new StreamWriter(outputStream);

            WriteDataHeaderLine(sr, data);
            AddData(sr, data, int.MaxValue);
            // Flushing without disposing keeps the returned FileStream open, because disposing the
            // StreamWriter would close it; the stream position is left at the end of the written
            // data.
            sr.Flush();

            return outputStream;
        }
    }
}
