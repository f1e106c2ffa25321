/*
 * Upgrades the archive from schema 3.7.07 to 3.7.08. It renames and drops Project columns, retypes
 * tinyint definitions as bit in a set of tables, and drops three Variable columns. Two tables are
 * rewritten row by row. Document loses a column and some rows. DataSetOutputVariable has
 * qualifying scripts converted to JavaScript. Each hand-written pass reads the entry through a
 * CsvReader, writes a new copy through a CsvWriter into a MemoryStream, and puts that stream back
 * into zipFile under the same name.
 */
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;
using System;
using System.IO;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    /// <summary>
    /// Upgrade from schema 3.7.07 to schema 3.7.08.
    /// </summary>
    public static class UpgradeTo3Point7Point08
    {
        /// <summary>
        /// Steps run in order on the same archive, and each reads the entries as the previous steps
        /// left them.
        /// </summary>
        public static void Upgrade(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            AdjustProjectFields(zipFile);
            ChangeTinyIntToBit(zipFile);
            RemoveFieldsFromVariable(zipFile);
            RemoveProjectIdFromDocumentTableAndSkipProjectDocuments(zipFile);
            ChangeRecodedVariablesToJavaScript(zipFile);
        }

        // Change all columns that are tinyint to bit
        private static void ChangeTinyIntToBit(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            // Only the .dt definition files are rewritten here. The matching .csv data files are
            // left as they are, so stored values are read under the new type name.
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "IntervalExpressionAlias.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ProjectSubjectExpression.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ProjectSubjectExpressionAlias.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Randomization.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "RecodedVariableValue.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ScreeningExpressionAlias.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "SubjectReportTemplateAlias.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "VariableGroupExpression.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "VariableExpressionAlias.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "VariableGroupExpressionAlias.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "VariableGroup.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "VariablePickListElement.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Variable.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Encounter.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ProjectSubjectDeleted.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ProjectSubject.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ProjectSubjectVariableGroup.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Subject.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "AdverseEvent.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Filter.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Workspace.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ChartDisplayProperties.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ChartFrame.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ChartValueLabelsDefinition.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "LegendDefinition.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "FontInfo.csv.dt", "tinyint", "bit");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ReportDefinition.csv.dt", "tinyint", "bit");
        }

        /// <summary>
        /// Each of the three columns is removed from both the definition file and every data row.
        /// Removing it from only one would leave the header and definitions out of step.
        /// </summary>
        private static void RemoveFieldsFromVariable(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Variable.csv.dt", "OwnedBy");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Variable.csv", "OwnedBy");

            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Variable.csv.dt", "PublicId");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Variable.csv", "PublicId");

            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Variable.csv.dt", "Version");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Variable.csv", "Version");
        }

        /// <summary>
        /// LoginUrl, added in the 3.7.07 step, is renamed in both the header and the definition.
        /// SubjectScreeningOrEnrollmentUrl, added in the same step, is dropped again.
        /// </summary>
        private static void AdjustProjectFields(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Project.csv", "LoginUrl", "ProjectUrl");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Project.csv.dt", "LoginUrl", "ProjectUrl");

            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "SubjectScreeningOrEnrollmentUrl");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "SubjectScreeningOrEnrollmentUrl");
        }

        /// <summary>
        /// Rows flagged as project variable values are dropped entirely. The flag column is then
        /// removed from the header and from every kept row. RemoveColumnOfData is not used because
        /// rows are filtered as well.
        /// </summary>
        private static void RemoveProjectIdFromDocumentTableAndSkipProjectDocuments(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            // The definition is removed first. The data file is rebuilt by hand below, so both end
            // without the column.
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Document.csv.dt", "IsProjectVariableValue");

            using (var modified = new MemoryStream())
            using (var modifiedWriter = new StreamWriter(modified))
            {
                var modifiedCsv = new CsvWriter(modifiedWriter);

                using (var file = ZipUtils.ExtractFile(zipFile, "Document.csv"))
                {
                    var document = new CsvReader(file, true);

                    // The header is written from the reader's own column list, leaving out the
                    // flag column with a case-insensitive match. The kept columns stay in their
                    // original order.
                    foreach (var name in document.Header.Keys)
                    {
                        if (!string.Equals(name, "IsProjectVariableValue", StringComparison.OrdinalIgnoreCase))
                        {
                            modifiedCsv.Write(name, true);
                        }
                    }

                    modifiedCsv.WriteLine();

                    while (document.NextLine())
                    {
                        // A row is dropped only if the flag parses to 1. For example, "1" drops
                        // the row. "0", an empty cell or "yes" keeps it.
                        var skip = int.TryParse(document["IsProjectVariableValue"], out var isProjectVariableValue) && isProjectVariableValue == 1;

                        if (!skip)
                        {
                            foreach (var name in document.Header.Keys)
                            {
                                var value = document[name];

                                // The same case-insensitive test as the header is used, so each
                                // kept row has exactly the cells the new header names.
                                if (!string.Equals(name, "IsProjectVariableValue", StringComparison.OrdinalIgnoreCase))
                                {
                                    modifiedCsv.Write(value, false); // no alt values
                                }
                            }

                            modifiedCsv.WriteLine();
                        }
                    }
                }

				// The StreamWriter buffers its output. Without Flush, the end of the CSV would
				// still sit in the buffer and never reach the MemoryStream.
				modifiedWriter.Flush();
				modified.Position = 0; // reposition the stream back to the beginning, otherwise the write will go to the end.
				// The MemoryStream is still open inside its using block when it is added to the
				// archive. The archive can therefore read it before it is disposed.
				var dataSource = new InMemoryZipDataSource(modified);
                RawUpgradeUtils.AddOrReplaceFileInZip(zipFile, "Document.csv", dataSource);
            }
        }

        /// <summary>
        /// A row is rewritten only when ScriptLanguageId is 1 and OutputVariableTypeId is 2.
        /// ConvertToJavaScript must also return non-empty text. All other rows are copied cell for
        /// cell.
        /// </summary>
        private static void ChangeRecodedVariablesToJavaScript(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            using (var modified = new MemoryStream())
            using (var modifiedWriter = new StreamWriter(modified))
            {
                var modifiedCsv = new CsvWriter(modifiedWriter);

                using (var file = ZipUtils.ExtractFile(zipFile, "DataSetOutputVariable.csv"))
                {
                    var reader = new CsvReader(file, true);

                    foreach (var name in reader.Header.Keys)
                    {
                        modifiedCsv.Write(name, true);
                    }

                    modifiedCsv.WriteLine();

                    while (reader.NextLine())
                    {
                        var outputVariableTypeIdString = reader["OutputVariableTypeId"];
                        var scriptLanguageIdString = reader["ScriptLanguageId"];
                        var newJavaScript = "";

                        // Both ids must parse and match. For example, ScriptLanguageId "1" with
                        // OutputVariableTypeId "3" leaves newJavaScript empty.
                        if 
                        (
                            int.TryParse(scriptLanguageIdString, out var scriptLanguageId)
                            &&
                            scriptLanguageId == 1
                            &&
                            int.TryParse(outputVariableTypeIdString, out var outputVariableTypeId)
                            &&
                            outputVariableTypeId == 2
                        )
                        {
                            newJavaScript = ConvertToJavaScript(reader["UserDefinedFunctions"]);
                        }

                        // An empty conversion result counts as not recoded, so that row is written
                        // out unchanged.
                        var isRecodedVariable = !string.IsNullOrEmpty(newJavaScript);

                        foreach (var name in reader.Header.Keys)
                        {
                            // The converted function is named recodePickListElement, with a
                            // lower-case r. This call text matches the name ConvertToJavaScript
                            // produces.
                            if (isRecodedVariable && string.Equals(name, "Expression", StringComparison.OrdinalIgnoreCase))
                            {
                                modifiedCsv.Write("recodePickListElement()", false);
                            }
                            else if (isRecodedVariable && string.Equals(name, "ScriptLanguageId", StringComparison.OrdinalIgnoreCase))
                            {
                                // The language id is set to 2, so the row no longer meets the
                                // language test above.
                                modifiedCsv.Write("2", false);
                            }
                            else if (isRecodedVariable && string.Equals(name, "UserDefinedFunctions", StringComparison.OrdinalIgnoreCase))
                            {
                                modifiedCsv.Write(newJavaScript, false);
                            }
                            else
                            {
                                var value = reader[name];
                                modifiedCsv.Write(value, false);
                            }
                        }

                        modifiedCsv.WriteLine();
                    }

					// Flushing here, inside the reader's using block, still comes before the
					// stream is repositioned and handed to the archive.
					modifiedWriter.Flush();
					modified.Position = 0; // reposition the stream back to the beginning, otherwise the write will go to the end.
					var dataSource = new InMemoryZipDataSource(modified);
                    RawUpgradeUtils.AddOrReplaceFileInZip(zipFile, "DataSetOutputVariable.csv", dataSource);
                }
            }
        }

        /// <summary>
        /// Rewrites the script by plain, case-sensitive text replacement. Each later step depends
        /// on the earlier ones. For example, "If V1 = 1 Then" becomes "if (V1 == 1 Then" and then
        /// "if (V1 == 1) {". "RecodePickListElement = 2" becomes "return 2".
        /// </summary>
        private static string ConvertToJavaScript(string script)
        {
            script = script.Replace("Function RecodePickListElement()", "function recodePickListElement() {");

            // ElseIf has to be replaced before If, because "If V1 =" also matches inside "ElseIf
            // V1 =".
            script = script.Replace("ElseIf V1 =", ";} else if (V1 ==");
            script = script.Replace("ElseIf V1 >=", ";} else if (V1 >=");

            script = script.Replace("If V1 =", "if (V1 ==");
            script = script.Replace("If V1 >=", "if (V1 >=");

            script = script.Replace("AND", "&&");

            // The leading space keeps "Then" from matching inside a longer word without one. It
            // closes the condition that the If steps opened.
            script = script.Replace(" Then", ") {");

            script = script.Replace("RecodePickListElement =", "return");

            // This runs after the ElseIf steps. Replace is case-sensitive, so the "else" text they
            // produced is not matched again.
            script = script.Replace("Else", ";} else {");

            script = script.Replace("End If", ";}");

            script = script.Replace("End Function", "}");

            return script;
        }
    }
}
