/*
 * Turns the rows of a "Triggers" worksheet into trigger objects and then into a script on each
 * variable group. GetTriggers reads the sheet as a table and builds one trigger per row from its
 * named columns. A row is kept only if its group and both of its variable codes check out; for a
 * rejected row, an error for the first failing check goes into the shared Errors list. The static
 * WriteTriggersToVariableGroupsExpressions then groups the kept triggers by group name and
 * replaces every group's expression with a main() function that runs their code when VALIDATING is
 * false.
 */
using System.Data;
using System.Linq;
using SpreadsheetGear;
using System;
using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Errors;
using CymeVik.Core.Data;
using CymeVik.Business.ImportExport.DataDictionary;

namespace CymeVik.Business.ImportExport.Triggers
{
    public class TriggersDataDictionaryImporter
    {
        internal IWorkbook Workbook { get; set; }
        /// <summary>
        /// The list passed to the constructor is used as is, so errors added here show up in the
        /// caller's list.
        /// </summary>
        public List<CymeVik.Common.Core.Errors.CymeVikError> Errors { get; set; }


        public TriggersDataDictionaryImporter(IWorkbook workbook, List<CymeVikError> errors)
        {
            Workbook = workbook;
            Errors = errors;

        }


        /// <summary>
        /// A missing sheet (null table) yields an empty list rather than an error; rejected rows
        /// are dropped, so the result can be shorter than the row count.
        /// </summary>
        internal IList<DataDictionaryToProject.Trigger> GetTriggers(IList<VariableGroup> variableGroups)
        {
            var dataTable = ExcelUtils.CreateDataTable(Workbook, "Triggers");
            if (dataTable == null)
            {
                return new List<DataDictionaryToProject.Trigger>();
            }

            List<DataDictionaryToProject.Trigger> triggers = new List<DataDictionaryToProject.Trigger>();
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


        internal static void WriteTriggersToVariableGroupsExpressions(IEnumerable<VariableGroup> variableGroups, IList<DataDictionaryToProject.Trigger> triggers)
        {

            foreach (var variableGroup in variableGroups)
            {
                // Matching is by exact name; CreateTrigger saves the name of the group it matched.
                var relevantTriggers = triggers.Where(v => v.VariableGroupName == variableGroup.VariableGroupName).ToList();
                // Each trigger's code is appended after two tabs with no separator between
                // triggers, so any line breaks must come from GetExpressionCode itself.
                string expression = relevantTriggers.Aggregate("function main() {\r\n\tif(!VALIDATING) {\r\n", (current, variableGroupTrigger) => current + ("\t\t" + variableGroupTrigger.GetExpressionCode()));
                expression += "\r\n\t}\r\n}";
                // Every passed group has its expression overwritten; a group with no triggers gets
                // the header and closing braces around an empty if-block.
                variableGroup.VariableGroupExpression = new VariableExpression(variableGroup.VariableAliasProvider, "", "main()", expression);

            }
        }



        
            private DataDictionaryToProject.Trigger CreateTrigger(IEnumerable<VariableGroup> variableGroups, DataRow row)
        {
            
            //add trigger
            DataDictionaryToProject.Trigger trigger = new DataDictionaryToProject.Trigger();
            trigger.Action = DataDictionaryUtils.GetValue<string>(row, "Action");
            trigger.VariableCode = DataDictionaryUtils.GetValue<string>(row, "Code of Variable to Be Effected");
            trigger.ConditionVariableCode = DataDictionaryUtils.GetValue<string>(row, "Code of Variable to check by");
            trigger.ConditionOperator = DataDictionaryUtils.GetValue<string>(row, "Condition");
            trigger.ConditionValue = DataDictionaryUtils.GetValue<string>(row, "Condition Value");


            var variableGroupString = DataDictionaryUtils.GetValue<string>(row, "Variable Group Name");

            // The cell text is trimmed but group names are not; SingleOrDefault throws if two
            // groups share the same name.
            var variableGroup = variableGroups.SingleOrDefault(v => v.VariableGroupName == variableGroupString.Trim());
            if (variableGroup == null)
            {
                Errors.Add(ErrorDefinition.ProjectImport.TriggerUnknownVariableGroup.ToError(variableGroupString));
                return null;
            }

            // Both codes must belong to the trigger's own group; List.Contains compares exactly
            // and case-sensitively, so a code with stray spaces is rejected.
            var varCodes = variableGroup.Variables.Select(v => v.Code).ToList();

            if (!varCodes.Contains(trigger.VariableCode))
            {
                Errors.Add(ErrorDefinition.ProjectImport.TriggerInvalidVariableCode.ToError(variableGroupString, trigger.VariableCode));
                return null;
            }

            if (!varCodes.Contains(trigger.ConditionVariableCode))
            {
                Errors.Add(ErrorDefinition.ProjectImport.TriggerInvalidConditionVariableCode.ToError(variableGroupString, trigger.ConditionVariableCode));
                return null;
            }

            // The group's own name is stored instead of the raw cell text, so the later name match
            // in WriteTriggersToVariableGroupsExpressions sees the exact name.
            trigger.VariableGroupName = variableGroup.VariableGroupName;
            return trigger;
        }



    }

    


}
