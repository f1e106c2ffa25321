/*
 * Turns a workbook's "Variables" sheet into in-memory variable groups, one per distinct group
 * name. Each row becomes a variable in the group named in that row. Rows that fail parsing or
 * validation add entries to the caller's shared Errors list and do not stop the import. Pick-list
 * and missing-value cells hold one CSV record per line.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using SpreadsheetGear;
using CymeVik.Business.ImportExport.DataDictionary;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Core.Data;


namespace CymeVik.Business.ImportExport.VariableGroups
{
    public class VariableGroupDataDictionaryImporter
    {
        internal IWorkbook Workbook { get; set; }
        /// <summary>
        /// This is the caller's list, not a copy: every problem found during import is appended to
        /// it.
        /// </summary>
        public List<CymeVikError> Errors { get; set; }

        public VariableGroupDataDictionaryImporter(IWorkbook workbook, List<CymeVikError> errors)
        {
            Workbook = workbook;
            Errors = errors;
        }

        /// <summary>
        /// Throws if the sheet is missing. Bad rows do not throw; they only add errors, so callers
        /// should check Errors after this returns.
        /// </summary>
        public IList<VariableGroup> GetVariableGroups()
        {
            DataTable dataTable = Workbook.CreateDataTable("Variables");
            if (dataTable == null)
                throw new Exception("Could not find sheet named 'Variables' in Excel file");

            var variableGroupDictionary = new Dictionary<string, VariableGroup>();
            foreach (DataRow row in dataTable.Rows)
            {
                VariableGroup variableGroup = GetVariableGroup(row, variableGroupDictionary);
                CreateVariable(row, variableGroup);   // Create the variable in the proper VariableGroup
            }

            return variableGroupDictionary.Values.ToList();
        }

        /// <summary>
        /// Each line is read as "begin, end, name". For example, "-99, -90, Not asked" gives min
        /// -99, max -90 and name "Not asked". Carriage returns are removed so that Windows line
        /// breaks split correctly.
        /// </summary>
        internal void AddMissingValues(string variableGroupName, Variable variable, string missingValuesString)
        {
            if (string.IsNullOrEmpty(missingValuesString))
                return;

            missingValuesString = missingValuesString.Replace("\r", "");
            string[] missingValues = missingValuesString.Split("\n".ToCharArray());

            foreach (string value in missingValues)
            {
                try
                {
                    var csvReader = new CsvReader(value, trimInput: false);
                    csvReader.NextLine();

                    double min = csvReader[0].ChangeType<double>();
                    double max = csvReader[1].ChangeType<double>();
                    string name = csvReader[2].Trim();

                    variable.CreateNewMissingValue(min, max, name);
                }
                catch (Exception)
                {
                    Errors.Add(ErrorDefinition.ProjectImport.InvalidMissingValueOption.ToError(variableGroupName, variable.Code, value));
                }
            }
        }

        /// <summary>
        /// Each line is read as "value, missing, name[, override]". For example, "9, Yes, Refused"
        /// gives value 9 with IsMissingValue true. The missing flag matches "yes" ignoring case and
        /// surrounding spaces.
        /// </summary>
        internal void AddPickListElements(string variableGroupName, Variable variable, string pickList)
        {
            if (string.IsNullOrEmpty(pickList))
                return;

            pickList = pickList.Replace("\r", "");
            string[] pickListOptions = pickList.Split("\n".ToCharArray());

            foreach (string pickListOption in pickListOptions)
            {
                try
                {
                    var csvReader = new CsvReader(pickListOption, trimInput: false);
                    csvReader.NextLine();

                    double value = csvReader[0].ChangeType<double>();
                    var missing = csvReader[1].Trim().ToLower() == "yes";
                    string name = csvReader[2].Trim();

                    IPickListElement pickListElement = variable.CreateNewPickListElement(value, name);
                    pickListElement.IsMissingValue = missing;
                    // The optional fourth field is stored without trimming.
                    if (csvReader.Count > 3)
                        pickListElement.DataEntryOverride = csvReader[3];
                }
                catch (Exception)
                {
                    Errors.Add(ErrorDefinition.ProjectImport.InvalidPickListElementOption.ToError(variableGroupName, variable.Code, pickListOption));
                }
            }

        }

        /// <summary>
        /// Takes the group's category and description from the first row that names the group.
        /// Later rows for the same group cannot change them.
        /// </summary>
        internal VariableGroup CreateVariableGroup(DataRow row)
        {
            string variableGroupName = row.GetValue<string>("Variable Group Name");
            VariableGroupCategory category = row.GetValue("Category", default(VariableGroupCategory));

            // The group ID comes from the static counter, so IDs keep increasing across all
            // importer instances in the process.
            var variableGroup = new VariableGroup(-1, -1, -1, locked: false, missed: false, category: category)
            {
                VariableGroupId = _nextId++,
                VariableGroupName = variableGroupName,
                Description = row.GetValue("Variable Group Description", ""),
                LayoutTemplateId = 0
                /* Layout is handled by the UI. It might also come from the Portal (variableGroupUser). Possibly other sources */
            };

            return variableGroup;
        }

        private void CreateVariable(DataRow row, VariableGroup variableGroup)
        {
            string variableGroupName = variableGroup.VariableGroupName;

            string variableCode = row.GetValue<string>("Code");
            // When a group already has a variable with this code, the later row is skipped without
            // any error, so the first row wins.
            var variable = (Variable)variableGroup.Variables.SingleOrDefault(v => v.Code == variableCode);
            if (variable != null)
                return;
            variable = variableGroup.CreateNewVariable();   // Need the VariableGroup rather than just the VariableGroupId!!
            variable.Code = variableCode;
            variable.VariableName = row.GetValue<string>("Variable Name");

            // These values may need to be cleaned up before being assigned to the actual Variable instance (e.g. numericafiy, etc)

            VariableType variableType = VariableType.GetByDescription(row.GetValue<string>("Type"));
            // A blank cell gives 0. A null length turns into an empty string in the validator call
            // below.
            int? length = row.GetValue<int?>("Length", 0);    // Will default to VariableType.DefaultFieldSize if length is outside of range (min,max)
            string defaultValue = row.GetValue("Default Value", "");
            string minValue = row.GetValue("Min Value", "");
            string maxValue = row.GetValue("Max Value", "");

            string pickListOptions = row.GetValue("Pick Lists  (Value, Missing, Name)", "");
            // Pick-list and missing-value entries are attached before validation, so a variable
            // that fails validation is deleted together with them.
            AddPickListElements(variableGroupName, variable, pickListOptions);

            string missingValueOptions = row.GetValue("Missing Values (Begin, End, Name)", "");
            AddMissingValues(variableGroupName, variable, missingValueOptions);

            // The raw cell strings are validated first. Only if validation passes are type, limits
            // and layout fields copied onto the variable.
            IList<CymeVikError> errors = VariableValidator.GetCymeVikErrors(variableGroupName, variable, variable.VariableName, variableCode, variableType, length.ToString(), defaultValue,
                minValue, maxValue);
            if (errors.Count > 0)
            {
                Errors.AddRange(errors);
                variableGroup.DeleteVariable(variable.VariableIdentity);
            }
            else
            {
                variable.VariableType = variableType;
                variable.DataEntryPrompt = row.GetValue<string>("Data Entry Prompt");
                variable.Description = row.GetValue("Variable Description", "");
                variable.MinValue = minValue;
                variable.MaxValue = maxValue;
                variable.DefaultValue = defaultValue;
                variable.FieldSize = length;
                // Blank cells fall back to Optional, active and exportable.
                variable.RequiredType = row.GetValue("Required", RequiredType.Optional);
                variable.IsActive = row.GetValue("Active", true);
                variable.IsExportable = row.GetValue("Exportable", true);
                variable.CssClass = row.GetValue<string>("CSS Class");
                variable.AnswerControlSuffix = row.GetValue<string>("Suffix");
                variable.IndentLevel = row.GetValue<int?>("IndentLevel");
                variable.PromptWidth = row.GetValue<int?>("PromptWidth");
                variable.AnswerWidth = row.GetValue<int?>("AnswerWidth");
                variable.LayoutTemplateId = 0;
            }
        }

        /// <summary>
        /// Groups are matched by exact group name. Rows with the same name, even if they are far
        /// apart, are collected into one group.
        /// </summary>
        private VariableGroup GetVariableGroup(DataRow row, Dictionary<string, VariableGroup> variableGroups)
        {
            string variableGroupName = row.GetValue<string>("Variable Group Name");

            VariableGroup result;
            if (!variableGroups.TryGetValue(variableGroupName, out result))
            {
                result = CreateVariableGroup(row);
                variableGroups.Add(variableGroupName, result);
            }

            return result;
        }

        /// <summary>
        /// Starts at 1 and is shared by all instances, which keeps group IDs distinct during an
        /// import.
        /// </summary>
        static int _nextId = 1;
    }
}
