/*
 * Removes the alias definition table that UpgradeTo3Point4Point06 created and swaps tinyint for
 * bit in SubjectReportTemplateAlias.csv.dt. It then rewrites SubjectReportTemplate.csv. The
 * rewrite extracts the csv and copies every row, column by column, into a memory stream. Script,
 * HeaderTemplate and Template values pass through Patch_3_48_0010 on the way, and the result is
 * stored in the archive under the same name.
 */
using System.IO;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Patch;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point4Point08
    {
        public static void Upgrade(ZipFile zipFile)
        {
            DeleteAliasDefinitionFiles(zipFile);
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "SubjectReportTemplateAlias.csv.dt", "tinyint", "bit");
            MakeChangesToSubjectReports(zipFile);
        }

        private static void DeleteAliasDefinitionFiles(ZipFile zipFile)
        {
            RawUpgradeUtils.DeleteFileInZip(zipFile, "SubjectReportTemplateAliasDefinition.csv");
            RawUpgradeUtils.DeleteFileInZip(zipFile, "SubjectReportTemplateAliasDefinition.csv.dt");
        }

        public static void MakeChangesToSubjectReports(ZipFile zipFile)
        {
            // Disposing the StreamWriter closes this MemoryStream. That is why the zip update runs
            // inside the writer's using block, not after it.
            var inMemoryRead = new MemoryStream();
            using (StreamWriter sw = new StreamWriter(inMemoryRead))
            {
                CsvWriter writer = new CsvWriter(sw);
                InMemoryZipDataSource inMemoryZipDataSource;
                using (Stream stream = ZipUtils.ExtractFile(zipFile, "SubjectReportTemplate.csv"))
                {
                    // get a list of the fields
                    CsvReader headerReader = new CsvReader(stream, true);

                    // write out the header
                    foreach (string key in headerReader.Header.Keys)
                    {
                        writer.Write(key, true);
                    }
                    writer.WriteLine();

                    while(headerReader.NextLine())
                    {
                        // write out body in clear order
                        foreach (string key in headerReader.Header.Keys)
                        {
                            // Both header and rows follow the order of Header.Keys, so each value
                            // stays under its own column.
                            string val = headerReader[key];
                            // Names are matched case-insensitively. Script gets its codes
                            // expanded, while the two template columns go through script blocks,
                            // then chart udfs, then repeater udfs, in that order.
                            if (string.Equals(key, "Script", System.StringComparison.OrdinalIgnoreCase))
                            {
                                val = Patch_3_48_0010.ExpandCodesInScript(val);
                            }
                            else if(string.Equals(key, "HeaderTemplate", System.StringComparison.OrdinalIgnoreCase)
                                    || string.Equals(key, "Template", System.StringComparison.OrdinalIgnoreCase))
                            {
                                val = Patch_3_48_0010.ProcessScriptBlocks(val);
                                
                                val = Patch_3_48_0010.ProcessChartUdfs(val);
                                val = Patch_3_48_0010.ProcessRepeaterUdfs(val);
                            }

                            writer.Write(val, false);
                        }
                        writer.WriteLine();
                    }
                }

                // Without this flush, buffered text would not reach the MemoryStream, and the
                // archive would get a truncated file.
                sw.Flush();
                
                // Rewinding lets the data source read the new csv from its start instead of from
                // its end.
                inMemoryRead.Position = 0;

                inMemoryZipDataSource = new InMemoryZipDataSource(inMemoryRead);
                AddOrReplaceFileInZip(zipFile, "SubjectReportTemplate.csv", inMemoryZipDataSource);
            }
        }

        static void AddOrReplaceFileInZip(ZipFile zipFile, string fileName, InMemoryZipDataSource dataSource)
        {
            // The added entry is written at CommitUpdate, so the data source's stream is closed
            // only after the commit.
            zipFile.BeginUpdate();
            zipFile.Add(dataSource, fileName);
            zipFile.CommitUpdate();

            dataSource.CloseStream();
        }
    }
}
