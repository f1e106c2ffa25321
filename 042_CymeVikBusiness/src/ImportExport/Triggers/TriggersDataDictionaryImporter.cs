/*
 * Reads the optional "Triggers" sheet into Trigger objects. Each row's group and variable codes
 * are checked against the supplied variable groups, and rows that fail add an error to the shared
 * list. Triggers are then turned into one JavaScript main() function per group, stored as that
 * group's expression. Both steps need the variable groups to exist already.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SpreadsheetGear;
using CymeVik.Business.ImportExport.DataDictionary;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Errors;
using CymeVik.Core.Data;
using DataDictionaryToProject;

namespace CymeVik.Business.ImportExport.Triggers
{
    public class TriggersDataDictionaryImporter
    {
        /// <summary>
        /// Workbook and error list are handed in by the caller. Errors is the caller's list, so
        /// errors added here appear there.
        /// </summary>
        internal IWorkbook Workbook { get; set; }
        public List<CymeVikError> Errors { get; set; }

        public TriggersDataDictionaryImporter(IWorkbook workbook, List<CymeVikError> errors)
        {
            Workbook = workbook;
            Errors = errors;
        }

        /// <summary>
        /// A missing sheet gives an empty list. Rows that fail validation are skipped after their
        /// error is recorded, so the result can be shorter than the row count.
        /// </summary>
        internal IList<Trigger> GetTriggers(IList<VariableGroup> variableGroups) 
        {
          
            var dataTable = ExcelUtils.CreateDataTable(Workbook, "Triggers");
            if (dataTable == null) //NOTE - this sheet is optional
            {
                return new List<Trigger>();
            }
            var triggers = new List<Trigger>();
            foreach (DataRow row in dataTable.Rows)
            {
                var trigger = CreateTrigger(variableGroups, row);
                if (trigger != null)
                {
                    triggers.Add(trigger);
                }
            }
            return triggers;
        }

        /// <summary>
        /// Every group gets a new expression, even one with no triggers, which ends up with an
        /// empty if(!VALIDATING) block. Each trigger's code is appended after two tabs in list
        /// order. For one trigger the text is "function main() {\r\n\tif(!VALIDATING) {\r\n\t\t" +
        /// code + "\r\n\t}\r\n}".
        /// </summary>
        internal static void WriteTriggersToVariableGroupsExpressions(IEnumerable<VariableGroup> variableGroups, IList<Trigger> triggers)
        {
            foreach (var variableGroup in variableGroups)
            {
                var variableGroupName = variableGroup.VariableGroupName;
                var variableGroupTriggers = triggers.Where(v => v.VariableGroupName == variableGroupName).ToList();
                string expressionString = variableGroupTriggers.Aggregate("function main() {\r\n\tif(!VALIDATING) {\r\n", (current, variableGroupTrigger) => current + "\t\t" + variableGroupTrigger.GetExpressionCode());
                expressionString += "\r\n";
                expressionString += "\t}\r\n}";
                // Replaces whatever expression the group held before.
                variableGroup.VariableGroupExpression = new VariableExpression(variableGroup.VariableAliasProvider, string.Empty, "main()", expressionString);
            }
        }

        /// <summary>
        /// Reads five columns by their header text, then checks the row in three steps: the group
        /// exists, the affected variable code is in it, and the condition variable code is in the
        /// same group. The first failing check records its error and returns null.
        /// </summary>
        private Trigger CreateTrigger(IEnumerable<VariableGroup> variableGroups, DataRow row)
        {
            var trigger = new Trigger
                              {
                                  Action = DataDictionaryUtils.GetValue<string>(row, "Action"),
                                  VariableCode = DataDictionaryUtils.GetValue<string>(row, "Code of Variable to Be Effected"),
                                  ConditionVariableCode = DataDictionaryUtils.GetValue<string>(row, "Code of Variable to check by"),
                                  ConditionOperator = DataDictionaryUtils.GetValue<string>(row, "Condition"),
                                  ConditionValue = DataDictionaryUtils.GetValue<string>(row, "Condition Value")
                              };
            var variableGroupString = DataDictionaryUtils.GetValue<string>(row, "Variable Group Name");
            // The group name is trimmed for this lookup. Two groups sharing a name make
            // SingleOrDefault throw.
            var variableGroup = variableGroups.SingleOrDefault(v => v.VariableGroupName == variableGroupString.Trim());
            if (variableGroup == null)
            {
                Errors.Add(ErrorDefinition.ProjectImport.TriggerUnknownVariableGroup.ToError(variableGroupString));
                return null;
            }
            // Codes are compared exactly with string equality: case-sensitive and untrimmed,
            // unlike the group name.
            var variableCodes = variableGroup.Variables.Select(v => v.Code).ToList();
            if (!variableCodes.Contains(trigger.VariableCode))
            {
                Errors.Add(ErrorDefinition.ProjectImport.TriggerInvalidVariableCode.ToError(variableGroupString, trigger.VariableCode));
                return null;
            }
            if (!variableCodes.Contains(trigger.ConditionVariableCode))
            {
                Errors.Add(ErrorDefinition.ProjectImport.TriggerInvalidConditionVariableCode.ToError(variableGroupString, trigger.ConditionVariableCode));
                return null;
            }
            // The matched group's name is stored, so it will match in
            // WriteTriggersToVariableGroupsExpressions.
            trigger.VariableGroupName = variableGroup.VariableGroupName;
            return trigger;
        }
    }
}
