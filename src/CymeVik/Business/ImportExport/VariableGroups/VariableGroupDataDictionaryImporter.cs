using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.DataDictionary;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Enums;
using SpreadsheetGear;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Data;

namespace CymeVik.Business.ImportExport.VariableGroups
{
    /// <summary>
    /// Builds variable groups from the "Variables" sheet of a data dictionary workbook. Row
    /// problems do not stop the import; they are appended to Errors and the offending variable or
    /// option is skipped.
    /// </summary>
    public class VariableGroupDataDictionaryImporter
    {
        #region instance fields

        internal IWorkbook Workbook { get; set; }
        /// <summary>
        /// Shared counter for both group and variable ids, so every object created by one importer
        /// gets a distinct id, starting at 1.
        /// </summary>
        private int _nextId = 1;

        #endregion

        #region constructors

        /// <summary>
        /// The caller owns the errors list and reads it after GetVariableGroups returns; this class
        /// only appends to it.
        /// </summary>
        public VariableGroupDataDictionaryImporter(IWorkbook workbook, List<CymeVikError> errors)
        {
            Workbook = workbook;
            Errors = errors;
        }
        #endregion constructors

        #region properties

        public List<CymeVikError> Errors { get; set; }

        #endregion properties

        #region methods

        /// <summary>
        /// Returns one group per distinct "Variable Group Name" value. A missing sheet throws
        /// instead of being reported through Errors.
        /// </summary>
        public IList<VariableGroup> GetVariableGroups()
        {

            var sheet = ExcelUtils.CreateDataTable(Workbook, "Variables");

            // Does the worksheet exist?
            if (sheet == null)
            {
                throw new Exception("Could not find sheet named 'Variables' in Excel file");
            }

            // Maps variable group name to VariableGroup that will be persisted.
            // After the import finishes, it will have all of the variable groups
            // that need to be put in the database.
            var vgs = new Dictionary<string, VariableGroup>();

            // Create each variable from each row and associate it with variable group from dictionary
            // or create a new one if it has a different variable group name.
            foreach (DataRow row in sheet.Rows)
            {

                // The group must be resolved before the variable is created because CreateVariable
                // adds the variable to that group.
                var variableGroup = GetVariableGroup(row, vgs);
                CreateVariable(row, variableGroup);
            }

            // Order follows the dictionary's enumeration, not necessarily the order groups first
            // appeared in the sheet.
            return vgs.Values.ToList();
        }

        #endregion methods

        #region helper methods

        /// <summary>
        /// Adds missing values (using CreateNewMissingValue) based on the string obtained from the Excel sheet.
        /// </summary>
        /// <param name="variableGroupName"></param>
        /// <param name="variable"></param>
        /// <param name="missingValuesString"></param>
        internal void AddMissingValues(string variableGroupName, Variable variable, string missingValuesString)
        {
            // An empty cell means the variable has no missing-value codes, which is not an error.
            if (String.IsNullOrEmpty(missingValuesString)) return;

            // Carriage returns are dropped so both CRLF and LF line breaks split into the same
            // lines.
            missingValuesString = missingValuesString.Replace("\r", "");

            // Each line of the cell is one CSV record "begin, end, name", for example
            // "-99,-97,Refused".
            foreach (String valueString in missingValuesString.Split("\n".ToCharArray()))
            {
                // A failure on one line records one error and moves on, so the other lines of the
                // same cell still get added.
                try
                {

                    var reader = new CsvReader(valueString, false);
                    reader.NextLine();

                    // parameters being added
                    var begin = TypeConvert.ChangeType<double>(reader[0]);
                    var end = TypeConvert.ChangeType<double>(reader[1]);
                    var name = reader[2].Trim();

                    variable.CreateNewMissingValue(begin, end, name);
                }
                catch (Exception)
                {
                    Errors.Add(ErrorDefinition.ProjectImport.InvalidMissingValueOption.ToError(variableGroupName, variable.Code, valueString));
                }
            }
        }

        /// <summary>
        /// Adds pick list elements (using CreateNewPickListElement) based on the string obtained from the Excel sheet.
        /// </summary>
        /// <param name="variableGroupName"></param>
        /// <param name="variable"></param>
        /// <param name="pickList"></param>
        internal void AddPickListElements(string variableGroupName, Variable variable, string pickList)
        {
            // An empty cell means the variable has no pick list, which is not an error.
            if (string.IsNullOrEmpty(pickList)) return;

            pickList = pickList.Replace("\r", "");

            // Each line is one CSV record "value, missing, label[, override]", for example
            // "1,no,Male" or "-9,yes,Unknown".
            foreach (var row in pickList.Split("\n".ToCharArray()))
            {
                try
                {
                    var reader = new CsvReader(row, false);
                    reader.NextLine();

                    // parameters being added
                    double value = TypeConvert.ChangeType<double>(reader[0]);
                    // Any text other than "yes", in any letter case, counts as not missing.
                    var isMissingValue = reader[1].ToLower() == "yes"; // yes or no
                    var label = reader[2].Trim();

                    // create pick list element
                    var pickListElement = variable.CreateNewPickListElement(value, label);
                    pickListElement.IsMissingValue = isMissingValue;

                    // The fourth column is optional; three-column lines leave DataEntryOverride
                    // unset.
                    if (reader.Count > 3)
                    {
                        pickListElement.DataEntryOverride = reader[3];
                    }
                }
                catch (Exception)
                {
                    Errors.Add(ErrorDefinition.ProjectImport.InvalidPickListElementOption.ToError(variableGroupName, variable.Code, row));
                }
            }

        }
        #endregion

        #region Create methods

        /// <summary>
        /// Reads a {@link VariableGroup} from the current {@link DataRow}.
        /// </summary>
        /// <returns></returns>
        private VariableGroup CreateVariableGroup(DataRow row)
        {

            var variableGroupName = DataDictionaryUtils.GetValue<string>(row, "Variable Group Name", null);
            var variableGroupCategory = DataDictionaryUtils.GetValue<VariableGroupCategory>(row, "Category", VariableGroupCategory.Unknown);

            // Placeholder ids (-1) mark a group that is not yet tied to a user, customer or
            // project. Layout template type 1 is the default for dictionary imports.
            return new VariableGroup(-1, -1, -1, false, false, variableGroupCategory)
            {
                VariableGroupId = _nextId++,

                VariableGroupName = variableGroupName,
                Description = DataDictionaryUtils.GetValue<string>(row, "Variable Group Description", ""),
                LayoutTemplateTypeId = 1
            };
        }

        /// <summary>
        /// A row whose code already exists in the group is ignored, so the first row with a given
        /// code wins.
        /// </summary>
        private void CreateVariable(DataRow row, VariableGroup variableGroup)
        {
            var variableGroupName = variableGroup.VariableGroupName;

            var variableCode = DataDictionaryUtils.GetValue<string>(row, "Code", null);
            var variable = (Variable)variableGroup.Variables.SingleOrDefault(v => v.Code == variableCode);

            if (variable == null)
            {
                // create new variable
                variable = variableGroup.CreateNewVariable();

                // Takes an id from the same counter as groups, so variable ids never collide with
                // group ids within one import.
                variable.VariableId = _nextId++;
                variable.Code = variableCode;
                variable.VariableName = DataDictionaryUtils.GetValue<string>(row, "Variable Name", null);

                VariableType variableType = VariableType.GetByDescription(DataDictionaryUtils.GetValue<string>(row, "Type", null));
                int? length = DataDictionaryUtils.GetValue<int?>(row, "Length", 0);
                string defaultValue = DataDictionaryUtils.GetValue<string>(row, "Default Value", "");
                string minValue = DataDictionaryUtils.GetValue<string>(row, "Min Value", "");
                string maxValue = DataDictionaryUtils.GetValue<string>(row, "Max Value", "");

                var pickLists = DataDictionaryUtils.GetValue<String>(row, "Pick Lists  (Value, Missing, Name)", "");
                // Pick lists and missing values are added before validation so the validator can
                // check them together with the other fields.
                AddPickListElements(variableGroupName, variable, pickLists);

                var missingValues = DataDictionaryUtils.GetValue<String>(row, "Missing Values (Begin, End, Name)", "");
                AddMissingValues(variableGroupName, variable, missingValues);

                // Verify the following
                // variable type exists
                // if boolean, field size = 1
                // text, field size > 0
                // number, field size between 1,20  
                // min/max match type
                // default value between min and max
                // ALSO: check pick lists and missing values

                var errors = VariableValidator.GetCymeVikErrors(variableGroupName, variable, variable.VariableName, variableCode, variableType, length.ToString(),
                                    defaultValue, minValue, maxValue);

                // Any validation error discards the whole variable, including pick list and
                // missing values already attached to it.
                if (errors.Count > 0)
                {
                    Errors.AddRange(errors);
                    variableGroup.DeleteVariable(variable.VariableIdentity);
                    return;
                }
                else
                {
                    // These properties are only assigned after validation passes, so a rejected
                    // variable never carries partly applied settings.
                    variable.VariableType = variableType;
                    variable.DataEntryPrompt = DataDictionaryUtils.GetValue<string>(row, "Data Entry Prompt", null);
                    variable.Description = DataDictionaryUtils.GetValue<string>(row, "Variable Description", "");
                    variable.MinValue = minValue;
                    variable.MaxValue = maxValue;
                    variable.DefaultValue = defaultValue;
                    variable.FieldSize = length;
                    variable.RequiredType = DataDictionaryUtils.GetValue<RequiredType>(row, "Required", RequiredType.No);
                    variable.IsActive = DataDictionaryUtils.GetValue<bool>(row, "Active", true);
                    variable.IsExportable = DataDictionaryUtils.GetValue<bool>(row, "Exportable", true);
                    variable.CssClass = DataDictionaryUtils.GetValue<String>(row, "CSS Class", null);
                    variable.AnswerControlSuffix = DataDictionaryUtils.GetValue<String>(row, "Answer Suffix", null);

                    variable.IndentLevel = DataDictionaryUtils.GetValue<int?>(row, "IndentLevel", null);
                    variable.PromptWidth = DataDictionaryUtils.GetValue<int?>(row, "PromptWidth", null);
                    variable.AnswerWidth = DataDictionaryUtils.GetValue<int?>(row, "AnswerWidth", null);                    
                    variable.LayoutTemplateTypeId = 0;
                }
            }
        }

        /// <summary>
        /// Get one (if already exists) or create one from a DataRow and put it in the Dictionary.
        /// This is used for each Variable Group.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="variableGroups"></param>
        /// <returns></returns>
        private VariableGroup GetVariableGroup(DataRow row, Dictionary<string, VariableGroup> variableGroups)
        {
            // The group name is the dictionary key; a row with no group name fails here because a
            // null key throws.
            var variableGroupName = DataDictionaryUtils.GetValue<string>(row, "Variable Group Name", null);
            VariableGroup variableGroup;
            if (!variableGroups.TryGetValue(variableGroupName, out variableGroup))
            {

                // Group-level columns such as category and description are read only from the
                // first row of each group; later rows' values are ignored.
                variableGroup = CreateVariableGroup(row);

                variableGroups.Add(variableGroupName, variableGroup);
            }

            return variableGroup;
        }

        #endregion Create methods

    }
}
