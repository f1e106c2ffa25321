/*
 * Builds data-entry variable group definitions for the built-in system variable groups. A category
 * selects one system group from SystemVariableManager. The group's own settings are copied into a
 * new DataEntryVariableGroupDefinition, and each of its variables is copied into a new
 * DataEntryVariableDefinition in list order. A few target fields are set to fixed values instead
 * of being copied from the source.
 */
namespace CymeVik.Business.Services.Utils
{
    using System;
    using System.Collections.Generic;
    using CymeVik.Business.VariableGroups;
    using CymeVik.Business.Variables;
    using CymeVik.Common.Core.Enums;

    public static class VariableGroupServicesUtils
    {
        /// <summary>
        /// Only three categories are mapped: project setup, subject details and visit details.
        /// Subject details is served by the patient details system group. Any other category
        /// throws, so callers must not pass it a project-defined category.
        /// </summary>
        public static DataEntryVariableGroupDefinition GetSystemVariableGroup(VariableGroupCategory variableGroupCategory)
        {
            if (variableGroupCategory == VariableGroupCategory.ProjectSetup)
            {
                return Convert(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.ProjectSetupGroup));
            }
            else if (variableGroupCategory == VariableGroupCategory.SubjectDetails)
            {
                return Convert(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.PatientDetailsGroup));
            }
            else if (variableGroupCategory == VariableGroupCategory.VisitDetails)
            {
                return Convert(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.VisitDetailsGroup));
            }
            else
            {
                throw new Exception("Method does not support Variable Group Category: " + variableGroupCategory);
            }
        }

        /// <summary>
        /// Group settings are converted first and the variable list is attached afterwards, because
        /// ConvertVariableGroup leaves Variables unset.
        /// </summary>
        private static DataEntryVariableGroupDefinition Convert(VariableGroup variableGroup)
        {
            var converted = ConvertVariableGroup(variableGroup);
            converted.Variables = ConvertVariables(variableGroup.Variables);
            return converted;
        }

        /// <summary>
        /// Builds a new list that keeps the input order of the variables. An empty source list
        /// gives an empty result.
        /// </summary>
        private static List<DataEntryVariableDefinition> ConvertVariables(IList<IVariableExt> variables)
        {
            var results = new List<DataEntryVariableDefinition>();

            foreach (var variable in variables)
            {
                var converted = ConvertVariable(variable);
                results.Add(converted);
            }

            return results;
        }

        /// <summary>
        /// Copies one system variable's identifiers, prompt, layout, sizing and validation settings
        /// into a fresh data-entry definition.
        /// </summary>
        private static DataEntryVariableDefinition ConvertVariable(IVariableExt variable)
        {
            var converted = new DataEntryVariableDefinition();
            // Both ids are carried over because other data-entry code needs each of them. Variable
            // definitions are keyed by VariableIdentity when missing values and pick lists are
            // attached. Values and aliases are matched by VariableId.
            converted.VariableIdentity = (int)variable.VariableIdentity;
            converted.VariableId = variable.VariableId;

            // At this point we never have more than one version of a variable, treating Version and Revision as same field.
            converted.Revision = 1;
            // VariableGroupId links the variable to its group when statuses are composed and
            // completeness is checked.
            converted.VariableGroupId = variable.VariableGroupId;

            converted.AnswerControlSuffix = variable.AnswerControlSuffix;
            converted.AnswerWidth = variable.AnswerWidth;
            converted.CssClass = variable.CssClass;

            converted.DataEntryPrompt = variable.DataEntryPrompt;
            converted.DataExportName = variable.DataExportName;
            // DecimalPoints and LayoutTemplateTypeId are fixed to null and 0 rather than copied,
            // although LayoutTemplate itself is copied.
            converted.DecimalPoints = null;
            converted.DefaultValue = variable.DefaultValue;
            converted.Description = variable.Description;
            converted.DisplayOrder = variable.DisplayOrder;
            converted.DisplayRequiredFieldIndicator = variable.DisplayRequiredFieldIndicator;
            converted.FieldSize = variable.FieldSize;
            converted.IndentLevel = variable.IndentLevel;
            converted.LayoutTemplateTypeId = 0;
            converted.LayoutTemplate = variable.LayoutTemplate;
            converted.LeftColumnWidth = variable.LeftColumnWidth;
            converted.MinValue = variable.MinValue;
            converted.MaxValue = variable.MaxValue;
            converted.NotNumbered = variable.NotNumbered;
            converted.NumberOfTextLines = variable.NumberOfTextLines;
            converted.PromptWidth = variable.PromptWidth;
            // The data-entry status calculation treats a variable as counting toward group
            // completeness only when RequiredType is Required or RequiredWithSoftWarning.
            converted.RequiredType = variable.RequiredType;
            converted.RightColumnWidth = variable.RightColumnWidth;
            converted.VariableName = variable.VariableName;
            converted.VariableType = variable.VariableType;

            return converted;

        }

        /// <summary>
        /// Copies the group's own settings only; Convert fills in the variables afterwards.
        /// </summary>
        private static DataEntryVariableGroupDefinition ConvertVariableGroup(VariableGroup variableGroup)
        {
            var converted = new DataEntryVariableGroupDefinition();
            converted.VariableGroupId = variableGroup.VariableGroupId;
            // The group keeps its source Revision, unlike its variables, which are always given
            // revision 1.
            converted.Revision = variableGroup.Revision;
            converted.AllowDoubleDataEntry = variableGroup.AllowDoubleDataEntry;
            converted.AllowSubjectsToEnterData = variableGroup.AllowSubjectsToEnterData;
            converted.Category = variableGroup.Category;
            converted.CssClass = variableGroup.CssClass;
            // CustomerId is fixed to 0 and LayoutTemplateType to None rather than being taken from
            // the system group.
            converted.CustomerId = 0;
            converted.DefaultAnswerWidth = variableGroup.DefaultAnswerWidth;
            converted.DefaultLeftColumnWidth = variableGroup.DefaultLeftColumnWidth;
            converted.DefaultPromptWidth = variableGroup.DefaultPromptWidth;
            converted.DefaultRightColumnWidth = variableGroup.DefaultRightColumnWidth;
            converted.Description = variableGroup.Description;
            converted.DisplayOrder = variableGroup.DisplayOrder;
            converted.DisplayRequiredFieldIndicators = variableGroup.DisplayRequiredFieldIndicators;
            converted.DisplayVariableNumbers = variableGroup.DisplayVariableNumbers;
            converted.LayoutTemplateType = Variables.LayoutTemplateType.None;
            converted.LayoutTemplateHeader = variableGroup.LayoutTemplateHeader;
            converted.LayoutTemplateOverrideHeader = variableGroup.LayoutTemplateOverrideHeader;
            converted.LayoutTemplate = variableGroup.LayoutTemplate;
            converted.LayoutTemplateOverrideFooter = variableGroup.LayoutTemplateOverrideFooter;
            converted.LayoutTemplateFooter = variableGroup.LayoutTemplateFooter;
            converted.Layout = variableGroup.Layout;
            converted.IsNameDisplayed = variableGroup.IsNameDisplayed;
            converted.IsElectronicSignatureRequired = variableGroup.IsElectronicSignatureRequired;
            converted.HasPageBreakBefore = variableGroup.HasPageBreakBefore;
            converted.VariableGroupName = variableGroup.VariableGroupName;

            return converted;
        }
    }
}
