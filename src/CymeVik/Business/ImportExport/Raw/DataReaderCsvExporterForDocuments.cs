/*
 * Exports document rows to CSV through the base exporter's type handling, but fills the Contents
 * column from files on disk. For each row, the GlobalId value is used to look up the stored
 * document's file path. When the Contents column is reached, that file's bytes are written as
 * Base64 in place of the database value. Enum conversions registered on the base are not applied
 * here.
 */
using System;
using System.Data;
using System.IO;
using CymeVik.Business.Data.Dao.Documents;

namespace CymeVik.Business.ImportExport.Raw
{
    public class DataReaderCsvExporterForDocuments : DataReaderCsvExporter
    {
        public DataReaderCsvExporterForDocuments(TextWriter writer) : base(writer)
        {
        }

        /// <summary>
        /// Overridden so that this class's WriteData runs; the base Write would call the base's
        /// private WriteData instead.
        /// </summary>
        public override void Write(IDataReader sqlReader)
        {
            var fieldCount = sqlReader.FieldCount;
            PopulateFieldTypes(sqlReader, fieldCount);
            WriteHeader(sqlReader, fieldCount);
            WriteData(sqlReader, fieldCount);
        }

        private void WriteData(IDataReader sqlReader, int fieldCount)
        {
            while (sqlReader.Read())
            {
                //need to remember any path from earlier GlobalId so we can load the Contents
                //files on disk later in the loop (Contents will be null coming from sql)
                string filePath = null;

                for (var i = 0; i < fieldCount; i++)
                {
                    var value = ReadValue(sqlReader, i);

                    var fieldName = sqlReader.GetName(i);
                    if (fieldName == "GlobalId")
                    {
                        // A failed parse, including the "" returned for a null id, leaves guid as
                        // Guid.Empty, so the lookup is skipped.
                        Guid.TryParse(value, out Guid guid);
                        if (guid != Guid.Empty)
                        {
                            filePath = RemoteDocumentDAO.Get(guid, null)?.FilePath;
                        }
                    }

                    // The file is used only if the GlobalId column comes before Contents in the
                    // column order. filePath is reset for each row, so one row's file never
                    // carries into the next.
                    if (fieldName == "Contents" && !string.IsNullOrEmpty(filePath))
                    {
                        value = Convert.ToBase64String(File.ReadAllBytes(filePath));
                    }

                    WriteDataValue(value, i);
                }
                CsvWriter.WriteLine();
            }
        }
    }
}
