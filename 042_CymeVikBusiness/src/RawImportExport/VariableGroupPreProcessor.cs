/*
 * Maps the subject and project-management variables in an import archive onto existing universal
 * variables, matched by data export name, and records the matches in a GUID map shared with the
 * caller. MatchUniversalSubjectVariablesByCode opens the zip for random access and runs four
 * passes in a fixed order. They collect the qualifying variable groups, match the variables in
 * those groups, then match pick-list elements and missing values through the variable ids just
 * found. Each pass writes old-to-existing id pairs into _guids, overwriting any fresh GUIDs the
 * caller put there.
 */
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.RawImportExport
{
    public class VariableGroupPreProcessor
    {
        /// <summary>
        /// Entry names passed to ZipUtils.ExtractFile, one for each pass.
        /// </summary>
        private const string VariableCsv = "Variable.csv";
        private const string VariableGroupCsv = "VariableGroup.csv";
        private const string VariableMissingValueCsv = "VariableMissingValue.csv";
        private const string VariablePickListCsv = "VariablePickListElement.csv";
        
        private readonly int _customerId;
        /// <summary>
        /// The caller's dictionary is stored as given, so every write here lands in that same map.
        /// </summary>
        private readonly IDictionary<string, string> _guids;

        public VariableGroupPreProcessor(int customerId, IDictionary<string, string> guids)
        {
            _customerId = customerId;
            _guids = guids;
        }

        /// <summary>
        /// The order is required: ProcessVariableFile needs the group map, and both later passes
        /// need the variable map it returns.
        /// </summary>
        public void MatchUniversalSubjectVariablesByCode(string importFileName)
        {
            using (ZipFile zf = ZipUtils.GetZipFile(importFileName, RawImportExportConstants.GetZipFilePassword(importFileName)))
            {
                IDictionary<string, string> variableGroupGlobalIdToCurrent = GetUniversalSubjectVariableGroupGuids(zf);
                IDictionary<string, string> variableGlobalIds = ProcessVariableFile(zf, variableGroupGlobalIdToCurrent);
                ProcessPickLists(zf, variableGlobalIds);
                ProcessMissingValues(zf, variableGlobalIds);
            }
        }

        /// <summary>
        /// Keys are group ids from the file, and values are their CurrentVariableGroupGlobalId.
        /// Only the Subject and ProjectManagement categories qualify. CategoryId must parse as an
        /// integer, and a repeated group id makes Dictionary.Add throw.
        /// </summary>
        private static IDictionary<string, string> GetUniversalSubjectVariableGroupGuids(ZipFile zipFile)
        {
            IDictionary<string, string> variableGroupGlobalIdToCurrent = new Dictionary<string, string>();
            using (Stream stream = ZipUtils.ExtractFile(zipFile, VariableGroupCsv))
            {
                CsvReader reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    VariableGroupCategory category = (VariableGroupCategory)int.Parse(reader["CategoryId"]);
                    if (category == VariableGroupCategory.ProjectManagement || category == VariableGroupCategory.Subject)
                    {
                        variableGroupGlobalIdToCurrent.Add(reader["VariableGroupGlobalId"], reader["CurrentVariableGroupGlobalId"]);
                    }
                }
            }
            return variableGroupGlobalIdToCurrent;
        }

        /// <summary>
        /// Only rows whose variable was matched are looked at. The begin and end values, parsed as
        /// doubles, together with the matched variable's existing id pick out the existing
        /// missing-value range. A null or empty result leaves the row's entry in the map unchanged.
        /// </summary>
        private void ProcessMissingValues(ZipFile zipFile, IDictionary<string, string> variableGlobalIds)
        {
            using (Stream stream = ZipUtils.ExtractFile(zipFile, VariableMissingValueCsv))
            {
                CsvReader reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    string variableGlobalId = reader["VariableGlobalId"];
                    if (variableGlobalIds.ContainsKey(variableGlobalId))
                    {
                        double beginValue = double.Parse(reader["MissingValueBegin"]);
                        double endValue = double.Parse(reader["MissingValueEnd"]);
                        // The matched id has to be a GUID string; otherwise the Guid constructor
                        // throws FormatException.
                        var universalGuid = new System.Guid(variableGlobalIds[variableGlobalId]);
                        string globalId = GlobalIdManager.ForVariableMissingValue(_customerId, universalGuid,
                                                                                  beginValue, endValue);
                        if (!string.IsNullOrEmpty(globalId))
                        {
                            _guids[reader["VariableMissingValueGlobalId"]] = globalId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The element is found by its numeric value within the matched variable. A hit fills two
        /// map entries, one for the element id and one for its current id.
        /// </summary>
        private void ProcessPickLists(ZipFile zipFile, IDictionary<string, string> variableGlobalIds)
        {
            using (Stream stream = ZipUtils.ExtractFile(zipFile, VariablePickListCsv))
            {
                CsvReader reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    string variableGlobalId = reader["VariableGlobalId"];
                    if (variableGlobalIds.ContainsKey(variableGlobalId))
                    {
                        double elementValue = double.Parse(reader["VariablePickListElementValue"]);
                        var universalGuid = new System.Guid(variableGlobalIds[variableGlobalId]);
                        CymeVik.Business.VariableGroups.VariablePickListElementGlobalIds globalIds = GlobalIdManager.ForVariablePickListElement(_customerId, universalGuid, elementValue);
                        if (globalIds != null)
                        {
                            _guids[reader["VariablePickListElementGlobalId"]] = globalIds.VariablePickListElementGlobalId;
                            _guids[reader["CurrentVariablePickListElementGlobalId"]] = globalIds.CurrentVariablePickListElementGlobalId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each Variable row whose group qualified and whose DataExportName finds an existing
        /// universal variable, maps four ids: the variable, its current id, its group and the
        /// group's current id. Example: a row with VariableGlobalId v1 in group g1 sets _guids[v1]
        /// and _guids[g1] to the existing ids, plus the two current ids, and puts v1 into the
        /// returned map with the existing variable id as its value.
        /// </summary>
        private IDictionary<string, string> ProcessVariableFile(ZipFile zipFile, IDictionary<string, string> variableGroupGlobalIdToCurrent)
        {
            IDictionary<string, string> variableGlobalIds = new Dictionary<string, string>();
            using (Stream stream = ZipUtils.ExtractFile(zipFile, VariableCsv))
            {
                CsvReader reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    string dataExportName = reader["DataExportName"];
                    string variableGroupGuid = reader["VariableGroupGlobalId"];
                    //Matching these universal variable groups by current guid allows us to match by code
                    var universalVariableGlobalIds = GlobalIdManager.ForVariable(_customerId, dataExportName);
                    if (variableGroupGlobalIdToCurrent.ContainsKey(variableGroupGuid)
                        && universalVariableGlobalIds != null)
                    {
                        string variableGlobalId = reader["VariableGlobalId"];
                        string variableCurrentGuid = reader["CurrentVariableGlobalId"];
                        string currentVariableGroupGlobalId = variableGroupGlobalIdToCurrent[variableGroupGuid];
                        _guids[variableGlobalId] = universalVariableGlobalIds.VariableGlobalId;
                        _guids[variableCurrentGuid] = universalVariableGlobalIds.CurrentVariableGlobalId;
                        // Every matched row in the same group rewrites the two group entries, so
                        // the values from the last such row remain.
                        _guids[variableGroupGuid] = universalVariableGlobalIds.VariableGroupGlobalId;
                        _guids[currentVariableGroupGlobalId] = universalVariableGlobalIds.CurrentVariableGroupGlobalId;
                        // The returned map is keyed by the file's variable id and holds the
                        // existing id, which the later passes parse as a GUID.
                        variableGlobalIds[variableGlobalId] = _guids[variableGlobalId];
                    }
                }
            }
            return variableGlobalIds;
        }
    }
}
