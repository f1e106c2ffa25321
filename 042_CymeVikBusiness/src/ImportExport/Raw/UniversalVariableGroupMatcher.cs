using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw
{
    /// <summary>
    /// Maps universal variable groups in an import zip to existing universal groups of the
    /// customer, using shared variable codes.
    /// </summary>
    public class UniversalVariableGroupMatcher
    {
		private const string VariableCsv = "Variable.csv";
		private const string VariableGroupCsv = "VariableGroup.csv";

	    private readonly int _customerId;

		public UniversalVariableGroupMatcher(int customerId)
	    {
			_customerId = customerId;
	    }

	    /// <summary>
	    ///     Looks at each variable group which is a universal group in the import file.  If there is a variable with the same
	    ///     code
	    ///     as a variable in a variable group in the target database, the target group is the best match for the source group,
	    ///     even
	    ///     if the type of group has been changed.
	    /// </summary>
		public IDictionary<VariableGroupGlobalIds, VariableGroupGlobalIds> GetUniversalVariableGroupMapping(ZipFile zipFile)
	    {
			var map = new Dictionary<VariableGroupGlobalIds, VariableGroupGlobalIds>();
			IList<VariableGroupGlobalIds> universalGroupsInFile = GetGuidsBeingImportedForUniversalVariableGroups(zipFile);
			
			// Get variables grouped by VariableGroupGlobalId.
			IDictionary<VariableGroupGlobalIds, IList<string>> variableCodesByVariableGroupId = GetVariableCodesForVariableGroupsBeingImported(zipFile, universalGroupsInFile);

			// For each variable group, match it to an exists universal variable group
			foreach (var pair in variableCodesByVariableGroupId)
			{
				VariableGroupGlobalIds variableGroupGlobalIdBeingImported = pair.Key;
				var variableCodes = pair.Value;
				
				VariableGroupGlobalIds matchingGlobalId = GetMatchingVariableGroupGlobalId(_customerId, variableGroupGlobalIdBeingImported, variableCodes);
				// Groups whose codes match nothing in the database are left out of the map, so
				// callers must handle unmapped groups.
				if (matchingGlobalId != null)
				{
					map.Add(variableGroupGlobalIdBeingImported, matchingGlobalId);
				}
			}

			return map;
	    }


	    /// <summary>
	    /// Codes with no database group are ignored, and all codes that do resolve must resolve to
	    /// the same group. Codes A, B, C with A→G1, B→none, C→G1 give G1; C→G2 throws. No resolving
	    /// codes gives null.
	    /// </summary>
	    internal static VariableGroupGlobalIds GetMatchingVariableGroupGlobalId(int customerId, VariableGroupGlobalIds variableGroupGlobalIdBeingImported, IList<string> variableCodes )
	    {
		    VariableGroupGlobalIds matchingGlobalId = null;
			IVariableServices variableServices = ServiceLocator<IVariableServices>.Instance;
		    // The database lookup is limited to the category of the source group.
		    VariableGroupCategory category = variableGroupGlobalIdBeingImported.Category;
		    string firstCode = null; // Just for error messages

		    foreach (string variableCode in variableCodes)
			{
			    var variableGroupGuid = variableServices.GetUniversalVariableGroupGlobalIds(customerId, category,
				    variableCode);

				if (variableGroupGuid == null)
				{
					continue;
				}

				if (matchingGlobalId == null)
				{
					matchingGlobalId = variableGroupGuid;

					if (firstCode == null)
					{
						firstCode = variableCode;
					}
				}
				else if (matchingGlobalId.Equals(variableGroupGuid) == false)
				{
					throw new Exception(string.Format("Variables ({0} and {1}) are in the same variable group in source but different variable groups in the database.", firstCode, variableCode));
				}
			}

		    return matchingGlobalId;
	    }

	    /// <summary>
		/// Iterates over the VariableGroup.csv to get all guids associated with Universal Variable Groups.
		/// </summary>
		private static IList<VariableGroupGlobalIds> GetGuidsBeingImportedForUniversalVariableGroups(ZipFile zipFile)
		{
			var results = new List<VariableGroupGlobalIds>();

			using (var csv = ZipUtils.ExtractFile(zipFile, VariableGroupCsv))
			{
				var reader = new Common.Core.Csv.CsvReader(csv, true);
				while (reader.NextLine())
				{
					// CategoryId must be integer text; an empty or non-numeric value throws and
					// aborts the whole mapping.
					int categoryId = int.Parse(reader["CategoryId"]);
					var category = (VariableGroupCategory)categoryId;

					// Only these two categories are collected; every other row is skipped.
					if (category == VariableGroupCategory.ProjectUniversal ||
						category == VariableGroupCategory.Universal)
					{
						var globalId = new Guid(reader["GlobalId"]);
						var currentVariableGroupGlobalId = new Guid(reader["CurrentVariableGroupGlobalId"]);

						// The first argument is always null for groups read from the file.
						results.Add(new VariableGroupGlobalIds(null, category, globalId, currentVariableGroupGlobalId));
					}
				}
			}

			return results;
		}
	    
		/// <summary>
		/// Reads Variable.csv and groups the variable codes assigned to each Variable Group.
		/// Only includes items for a set of Variable GLobal Ids that is passed in.
		/// </summary>
		private static IDictionary<VariableGroupGlobalIds, IList<string>> GetVariableCodesForVariableGroupsBeingImported(ZipFile zipFile, IList<VariableGroupGlobalIds> variableGroupGlobalIds)
		{
			var results = new Dictionary<VariableGroupGlobalIds, IList<string>>();

			using (var csv = ZipUtils.ExtractFile(zipFile, VariableCsv))
			{
				var reader = new Common.Core.Csv.CsvReader(csv, true);
				while (reader.NextLine())
				{
					// Every Variable row needs a parseable VariableGroupGlobalId, even rows
					// outside universal groups, or the Guid constructor throws.
					var variableGroupGlobalId = new Guid(reader["VariableGroupGlobalId"]);

					// Throws if more than one collected group has this id. The list is scanned
					// once per variable row.
					VariableGroupGlobalIds match = variableGroupGlobalIds.SingleOrDefault( vg => vg.VariableGroupGlobalId == variableGroupGlobalId);
					if (match != null)
					{
						// DataExportName is the code compared against the database.
						var code = reader["DataExportName"];
						AddVariableCodeToMap(results, match, code);
					}
				}
			}

			return results;
		}

		private static void AddVariableCodeToMap(IDictionary<VariableGroupGlobalIds, IList<string>> map, VariableGroupGlobalIds variableGroupGlobalIds, string code)
		{
			IList<string> variableCodes;
			// Creates the list on the first code for a group.
			if (map.TryGetValue(variableGroupGlobalIds, out variableCodes) == false)
			{
				variableCodes = new List<string>();
				map.Add(variableGroupGlobalIds, variableCodes);
			}
			variableCodes.Add(code);
		}
    }
}
