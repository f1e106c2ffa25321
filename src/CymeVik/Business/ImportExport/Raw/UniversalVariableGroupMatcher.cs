/*
 * Finds, for each Subject-category variable group in an import archive, a universal variable group
 * that already exists in the database for the customer. GetUniversalVariableGroupMapping first
 * reads VariableGroup.csv and keeps only the Subject rows. It then reads Variable.csv and collects
 * each kept group's DataExportName codes. Finally it asks IVariableServices which existing
 * universal group each code belongs to. The result maps imported group ids to database group ids.
 * Groups whose codes match nothing are left out. A group whose codes point at two different
 * database groups stops the import with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw
{
    /// <summary>
    /// Each instance is bound to one customer, and every database lookup it makes is scoped to that
    /// customer.
    /// </summary>
    public class UniversalVariableGroupMatcher
    {
        private const string VariableCsv = "Variable.csv";
        private const string VariableGroupCsv = "VariableGroup.csv";
        /// <summary>
        /// The customer id passed to every IVariableServices lookup in
        /// GetMatchingVariableGroupGlobalId.
        /// </summary>
        private readonly int _customerId;

        public UniversalVariableGroupMatcher(int customerId)
        {
            _customerId = customerId;
        }

        /// <summary>
        /// The archive is opened twice, once for VariableGroup.csv and once for Variable.csv, and
        /// both entries must be present. Keys are the imported groups and values are the matched
        /// database groups. Each key is added at most once, because the keys come from a
        /// dictionary.
        /// </summary>
        public IDictionary<VariableGroupGlobalIds, VariableGroupGlobalIds> GetUniversalVariableGroupMapping(ZipFile zipFile)
        {
            var mapping = new Dictionary<VariableGroupGlobalIds, VariableGroupGlobalIds>();

            var globalIdsBeingImported = GetGuidsBeingImportedForUniversalVariableGroups(zipFile);

            foreach (var globalIdsToVariableCodesMapping in GetVariableCodesForVariableGroupsBeingImported(zipFile, globalIdsBeingImported))
            {
                var variableGroupGlobalIdsBeingImported = globalIdsToVariableCodesMapping.Key;
                var variableCodes = globalIdsToVariableCodesMapping.Value;

                // A group reaches this point only if at least one row in Variable.csv referenced
                // it, so the code list is never empty here.
                var matchingVariableGroupGlobalIds = GetMatchingVariableGroupGlobalId(_customerId, variableGroupGlobalIdsBeingImported, variableCodes);
                // A null result means no code of this group is known in the database, and the
                // group is then imported without a mapping.
                if (matchingVariableGroupGlobalIds != null)
                {
                    mapping.Add(variableGroupGlobalIdsBeingImported, matchingVariableGroupGlobalIds);
                }
            }

            return mapping;
        }

        /// <summary>
        /// Looks up each code in order and takes the first non-null database group as the match.
        /// Later codes must resolve to null or to an equal group. Example: with codes A, B and C, A
        /// returns null, B returns group X and C returns group Y. X is taken at B, then Y differs
        /// from X at C, which throws an exception naming B and C. If every code returns null, the
        /// method returns null.
        /// </summary>
        internal static VariableGroupGlobalIds GetMatchingVariableGroupGlobalId(int customerId, VariableGroupGlobalIds variableGroupGlobalIdBeingImported, IList<string> variableCodes)
        {
            VariableGroupGlobalIds matchingVariableGroupGlobalIds = null;
            var variableServices = ServiceLocator<IVariableServices>.Instance;
            var category = variableGroupGlobalIdBeingImported.Category;
            string mappedCode = null;

            foreach (var variableCode in variableCodes)
            {
                // The lookup uses the imported group's category together with the customer and the
                // code.
                var retrievedVariableGroupGlobalIds = variableServices.GetUniversalVariableGroupGlobalIds(customerId, category, variableCode);
                if (retrievedVariableGroupGlobalIds != null)
                {
                    if (matchingVariableGroupGlobalIds == null)
                    {
                        matchingVariableGroupGlobalIds = retrievedVariableGroupGlobalIds;

                        if (mappedCode == null)
                            mappedCode = variableCode;
                    }
                    else if (!matchingVariableGroupGlobalIds.Equals(retrievedVariableGroupGlobalIds))
                    {
                        // mappedCode holds the code that produced the first match, so the message
                        // names both codes in conflict.
                        throw new Exception(string.Format("Variables ({0} and {1}) are in the same variable group in source but different variable groups in the database.", mappedCode, variableCode));
                    }
                }
            }

            return matchingVariableGroupGlobalIds;
        }

        /// <summary>
        /// Parses every row of VariableGroup.csv but returns only the Subject-category groups.
        /// int.Parse and the Guid constructor throw on a missing or malformed CategoryId, GlobalId
        /// or CurrentVariableGroupGlobalId.
        /// </summary>
        private static IList<VariableGroupGlobalIds> GetGuidsBeingImportedForUniversalVariableGroups(ZipFile zipFile)
        {
            var globalIds = new List<VariableGroupGlobalIds>();

            using (var inputStream = ZipUtils.ExtractFile(zipFile, VariableGroupCsv))
            {
                var reader = new CsvReader(inputStream, true);
                while (reader.NextLine())
                {
                    // The numeric column is cast straight to the enum, so an unknown number
                    // becomes an unnamed enum value and is then filtered out.
                    var categoryId = (VariableGroupCategory) int.Parse(reader["CategoryId"]);
                    if (categoryId == VariableGroupCategory.Subject)
                    {
                        var globalId = new Guid(reader["GlobalId"]);
                        var currentVariableGroupGlobalId = new Guid(reader["CurrentVariableGroupGlobalId"]);
                        // The first constructor argument is passed as null for every imported
                        // group.
                        globalIds.Add(new VariableGroupGlobalIds(null, categoryId, globalId, currentVariableGroupGlobalId));
                    }
                }
            }

            return globalIds;
        }

        /// <summary>
        /// Scans Variable.csv and groups DataExportName values by the imported group whose
        /// VariableGroupGlobalId equals the row's VariableGroupGlobalId. Rows that reference a
        /// group outside the list are skipped.
        /// </summary>
        private static IDictionary<VariableGroupGlobalIds, IList<string>> GetVariableCodesForVariableGroupsBeingImported(ZipFile zipFile, IList<VariableGroupGlobalIds> variableGroupGlobalIds)
        {
            var variablesMap = new Dictionary<VariableGroupGlobalIds, IList<string>>();

            using (var inputStream = ZipUtils.ExtractFile(zipFile, VariableCsv))
            {
                var reader = new CsvReader(inputStream, true);
                while (reader.NextLine())
                {
                    var currentVariableGroupGlobalId = new Guid(reader["VariableGroupGlobalId"]);
                    // SingleOrDefault throws if two listed groups share the same
                    // VariableGroupGlobalId. The list is searched once per row.
                    var variableGroupGlobalId = variableGroupGlobalIds.SingleOrDefault(vg => vg.VariableGroupGlobalId == currentVariableGroupGlobalId);
                    if (variableGroupGlobalId != null)
                    {
                        var code = reader["DataExportName"];
                        AddVariableCodeToMap(variablesMap, variableGroupGlobalId, code);
                    }
                }
            }

            return variablesMap;
        }

        /// <summary>
        /// Creates the code list for a group on first use and appends to it afterwards. Codes keep
        /// file order, and duplicate codes are kept.
        /// </summary>
        private static void AddVariableCodeToMap(IDictionary<VariableGroupGlobalIds, IList<string>> map, VariableGroupGlobalIds variableGroupGlobalIds, string code)
        {
            IList<string> codes;
            if (!map.TryGetValue(variableGroupGlobalIds, out codes))
            {
                codes = new List<string>();
                map.Add(variableGroupGlobalIds, codes);
            }
            codes.Add(code);
        }
    }
}
