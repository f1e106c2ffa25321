/*
 * Matches variables in subject-data and demographic groups of the import archive to variables the
 * customer already has, by DataExportName, and writes the matched ids into the caller's mapping
 * dictionary. MatchUniversalSubjectVariablesByCode reads four CSVs in a fixed order: groups, to
 * find the eligible group ids; variables, to match them and collect the matched variable ids; then
 * pick-list elements and missing values, which are matched only when their variable was matched.
 * Each match overwrites an entry in the shared mapping, so rows that are not matched keep their
 * existing value.
 */
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Business.Managers;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw
{
    public class VariableGroupPreProcessor
    {
        private const string VariableCsv = @"Variable.csv";
        private const string VariableGroupCsv = @"VariableGroup.csv";
        private const string VariableMissingValueCsv = @"VariableMissingValue.csv";
        private const string VariablePickListCsv = @"VariablePickListElement.csv";

        private readonly int _customerId;
        /// <summary>
        /// Owned by the caller and changed in place; these writes decide which ids end up in the
        /// rewritten import.
        /// </summary>
        private readonly IDictionary<string, string> _guids;

        public VariableGroupPreProcessor(int customerId, IDictionary<string, string> guids)
        {
            _customerId = customerId;
            _guids = guids;
        }

        public void MatchUniversalSubjectVariablesByCode(string importFileName)
        {
            using (var zipFile = ZipUtils.GetZipFile(importFileName, RawImportExportConstants.GetZipFilePassword(importFileName)))
            {
                // Each step uses the previous step's result, so the order cannot change.
                IDictionary<string, string> variableGropuGlobalIdToCurrent = GetUniversalSubjectVariableGroupGuids(zipFile);
                IDictionary<string, string> variableGlobalIds = ProcessVariableFile(zipFile, variableGropuGlobalIdToCurrent);
                ProcessPickLists(zipFile, variableGlobalIds);
                ProcessMissingValues(zipFile, variableGlobalIds);
            }
        }

        /// <summary>
        /// Maps each eligible group id to its current group id. int.Parse throws on a non-numeric
        /// CategoryId, and Add throws ArgumentException if a group id repeats.
        /// </summary>
        private static IDictionary<string, string> GetUniversalSubjectVariableGroupGuids(ZipFile zipFile)
        {
            IDictionary<string, string> variableGropuGlobalIdToCurrent = new Dictionary<string, string>();
            using (Stream variableGroupStream = ZipUtils.ExtractFile(zipFile, VariableGroupCsv))
            {
                var variableGroupReader = new CsvReader(variableGroupStream, true);
                while (variableGroupReader.NextLine())
                {
                    var category = (VariableGroupCategory) int.Parse(variableGroupReader["CategoryId"]);
                    if (category == VariableGroupCategory.SubjectData || category == VariableGroupCategory.Demographic)
                    {
                        variableGropuGlobalIdToCurrent.Add(
                            variableGroupReader["VariableGroupGlobalId"],
                            variableGroupReader["CurrentVariableGroupGlobalId"]);
                    }
                }
            }
            return variableGropuGlobalIdToCurrent;
        }

        /// <summary>
        /// A missing value is matched by the existing variable's Guid and its begin and end values;
        /// double.Parse follows the current culture, so decimal separators must match it.
        /// </summary>
        private void ProcessMissingValues(ZipFile zipFile, IDictionary<string, string> variableGlobalIds)
        {
            using (Stream missingValueStream = ZipUtils.ExtractFile(zipFile, VariableMissingValueCsv))
            {
                var missingValueReader = new CsvReader(missingValueStream, true);
                while (missingValueReader.NextLine())
                {
                    string variableGlobalId = missingValueReader["VariableGlobalId"];
                    if (variableGlobalIds.ContainsKey(variableGlobalId))
                    {
                        double rangeBegin = double.Parse(missingValueReader["MissingValueBegin"]);
                        double rangeEnd = double.Parse(missingValueReader["MissingValueEnd"]);

                        // Throws FormatException if the matched variable id is not in Guid format.
                        var matchedVariableGlobalId = new System.Guid(variableGlobalIds[variableGlobalId]);

                        string matchedGlobalId = GlobalIdManager.ForVariableMissingValue(_customerId, matchedVariableGlobalId,
                                                                                         rangeBegin, rangeEnd);
                        if (!string.IsNullOrEmpty(matchedGlobalId))
                        {
                            _guids[missingValueReader["VariableMissingValueGlobalId"]] = matchedGlobalId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A match by element value remaps both the element id and its current-element id.
        /// </summary>
        private void ProcessPickLists(ZipFile zipFile, IDictionary<string, string> variableGlobalIds)
        {
            using (Stream pickListStream = ZipUtils.ExtractFile(zipFile, VariablePickListCsv))
            {
                var pickListReader = new CsvReader(pickListStream, true);
                while (pickListReader.NextLine())
                {
                    string variableGlobalId = pickListReader["VariableGlobalId"];
                    if (variableGlobalIds.ContainsKey(variableGlobalId))
                    {
                        double elementValue = double.Parse(pickListReader["VariablePickListElementValue"]);

                        var matchedVariableGlobalId = new System.Guid(variableGlobalIds[variableGlobalId]);

                        VariablePickListElementGlobalIds matchedGlobalIds = GlobalIdManager.
                            ForVariablePickListElement(_customerId, matchedVariableGlobalId, elementValue);
                        if (matchedGlobalIds != null)
                        {
                            _guids[pickListReader["VariablePickListElementGlobalId"]] =
                                matchedGlobalIds.VariablePickListElementGlobalId;
                            _guids[pickListReader["CurrentVariablePickListElementGlobalId"]] =
                                matchedGlobalIds.CurrentVariablePickListElementGlobalId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up every row by DataExportName, but only rows in an eligible group with a non-null
        /// lookup are used. For such a row in group G, four entries are overwritten: the variable,
        /// the current variable, G and G's current group. Returns import variable id → existing
        /// variable id.
        /// </summary>
        private IDictionary<string, string> ProcessVariableFile(ZipFile zipFile, IDictionary<string, string> variableGroupGlobalIdToCurrent)
        {
            IDictionary<string, string> result = new Dictionary<string, string>();

            using (Stream variableStream = ZipUtils.ExtractFile(zipFile, VariableCsv))
            {
                var variableReader = new CsvReader(variableStream, true);
                while (variableReader.NextLine())
                {
                    string dataExportName = variableReader["DataExportName"];
                    string variableGroupGlobalId = variableReader["VariableGroupGlobalId"];
                    VariableGlobalIds ids = GlobalIdManager.ForVariable(_customerId, dataExportName);

                    if (variableGroupGlobalIdToCurrent.ContainsKey(variableGroupGlobalId) && ids != null)
                    {
                        string tradVarGlobalId = variableReader["VariableGlobalId"];
                        string currVarGlobalId = variableReader["CurrentVariableGlobalId"];
                        string currVarGroupGlobalId = variableGroupGlobalIdToCurrent[variableGroupGlobalId];

                        _guids[tradVarGlobalId] = ids.VariableGlobalId;
                        _guids[currVarGlobalId] = ids.CurrentVariableGlobalId;
                        _guids[variableGroupGlobalId] = ids.VariableGroupGlobalId;
                        _guids[currVarGroupGlobalId] = ids.CurrentVariableGroupGlobalId;

                        // Keyed by the import id so that pick-list and missing-value rows, which
                        // refer to the import id, can find the existing variable.
                        result[tradVarGlobalId] = _guids[tradVarGlobalId];
                    }
                }
            }
            return result;
        }
    }
}
