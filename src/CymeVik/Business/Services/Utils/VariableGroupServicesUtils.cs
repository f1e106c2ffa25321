/*
 * Builds data-entry group definitions for the built-in system variable groups.
 * GetSystemVariableGroup maps a category to one of three system groups. Convert then copies the
 * group's fields, each of its variables and each variable's pick-list elements into new DataEntry
 * definition objects, keeping source order. A few fields are fixed rather than copied: variable
 * revision 1, no decimal points, layout template type id 0, customer id 0 and horizontal group
 * layout.
 */
using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using VariableGroup = CymeVik.Business.Variables.VariableGroup;
using LayoutTemplateType = CymeVik.Business.Variables.LayoutTemplateType;

namespace CymeVik.Business.Services.Utils
{
    public static class VariableGroupServicesUtils
    {
        /// <summary>
        /// Supports only the Subject, ProjectSubject and Interval categories; Interval maps to the
        /// encounter variables group. Any other category throws a plain Exception that names the
        /// category. Each call returns newly built definition objects rather than shared ones.
        /// </summary>
        public static DataEntryVariableGroupDefinition GetSystemVariableGroup(VariableGroupCategory variableGroupCategory)
        {
            if (variableGroupCategory == VariableGroupCategory.Subject)
            {
                return Convert(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.SubjectVariables));
            }
            if (variableGroupCategory == VariableGroupCategory.ProjectSubject)
            {
                return Convert(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.ProjectSubjectVariables));
            }
            if (variableGroupCategory == VariableGroupCategory.Interval)
            {
                return Convert(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.EncounterVariables));
            }

            throw new System.Exception("Method does not support Variable Group Category: " + variableGroupCategory);
        }

        /// <summary>
        /// The group is converted first and its Variables list is assigned afterwards, because
        /// ConvertVariableGroup does not set Variables.
        /// </summary>
        private static DataEntryVariableGroupDefinition Convert(VariableGroup variableGroup)
        {
            var converted = ConvertVariableGroup(variableGroup);
            converted.Variables = ConvertVariables(variableGroup.Variables);
            return converted;
        }

        /// <summary>
        /// Produces one definition per variable in source order. An empty source gives an empty
        /// list, and a null source throws when foreach enumerates it.
        /// </summary>
        private static List<DataEntryVariableDefinition> ConvertVariables(IList<IVariableExt> variables)
        {
            var convertedVariables = new List<DataEntryVariableDefinition>();
            foreach (var variable in variables)
            {
                var converted = ConvertVariable(variable);
                convertedVariables.Add(converted);
            }

            return convertedVariables;
        }

        /// <summary>
        /// Copies the variable's fields one to one, except Revision (always 1), DecimalPoints
        /// (always null) and LayoutTemplateTypeId (always 0), whatever the source holds. Pick lists
        /// are converted with this variable's id, so each element points back to it.
        /// </summary>
        private static DataEntryVariableDefinition ConvertVariable(IVariableExt variable)
        {
            return new DataEntryVariableDefinition
            {
                VariableIdentity = variable.VariableIdentity,
                VariableId = variable.VariableId,
                Revision = 1,
                VariableGroupId = variable.VariableGroupId,
                AnswerControlSuffix = variable.AnswerControlSuffix,
                AnswerWidth = variable.AnswerWidth,
                CssClass = variable.CssClass,
                DataEntryPrompt = variable.DataEntryPrompt,
                Code = variable.Code,
                DecimalPoints = null,
                DefaultValue = variable.DefaultValue,
                Description = variable.Description,
                DisplayOrder = variable.DisplayOrder,
                DisplayRequiredFieldIndicator = variable.DisplayRequiredFieldIndicator,
                ExtraLargeCssClass = variable.ExtraLargeCssClass,
                FieldSize = variable.FieldSize,
                IsActive = variable.IsActive,
                IncludeInMatrix = variable.IncludeInMatrix,
                IndentLevel = variable.IndentLevel,
                LargeCssClass = variable.LargeCssClass,
                LayoutTemplateTypeId = 0,
                LayoutTemplate = variable.LayoutTemplate,
                LeftColumnWidth = variable.LeftColumnWidth,
                MatrixFormat = variable.MatrixFormat,
                MinValue = variable.MinValue,
                MediumCssClass = variable.MediumCssClass,
                MaxValue = variable.MaxValue,
                Multiline = variable.Multiline,
                NotNumbered = variable.NotNumbered,
                NumberOfTextLines = variable.NumberOfTextLines,
                PageBreakAfter = variable.PageBreakAfter,
                PageBreakBefore = variable.PageBreakBefore,
                PromptWidth = variable.PromptWidth,
                RequiredType = variable.RequiredType,
                RightColumnWidth = variable.RightColumnWidth,
                SmallCssClass = variable.SmallCssClass,
                VariableName = variable.VariableName,
                VariableType = variable.VariableType,
                PickLists = ConvertPicklistElements(variable.VariableId, variable.PickListElements),
            };
        }

        /// <summary>
        /// CustomerId is set to 0 and LayoutTemplateType to Horizontal regardless of the source
        /// group. Every other listed field is copied as is, and Variables is left for Convert to
        /// fill.
        /// </summary>
        private static DataEntryVariableGroupDefinition ConvertVariableGroup(VariableGroup variableGroup)
        {
            return new DataEntryVariableGroupDefinition
            {
                VariableGroupId = variableGroup.VariableGroupId,
                Revision = variableGroup.Revision,
                AllowDoubleDataEntry = variableGroup.AllowDoubleDataEntry,
                AllowSubjectsToEnterData = variableGroup.AllowSubjectsToEnterData,
                Category = variableGroup.Category,
                CssClass = variableGroup.CssClass,
                CustomerId = 0,
                DefaultAnswerWidth = variableGroup.DefaultAnswerWidth,
                DefaultLeftColumnWidth = variableGroup.DefaultLeftColumnWidth,
                DefaultPromptWidth = variableGroup.DefaultPromptWidth,
                DefaultRightColumnWidth = variableGroup.DefaultRightColumnWidth,
                Description = variableGroup.Description,
                DisplayOrder = variableGroup.DisplayOrder,
                DisplayRequiredFieldIndicators = variableGroup.DisplayRequiredFieldIndicators,
                DisplayVariableNumbers = variableGroup.DisplayVariableNumbers,
                LayoutTemplateType = LayoutTemplateType.Horizontal,
                LayoutTemplateHeader = variableGroup.LayoutTemplateHeader,
                LayoutTemplateOverrideHeader = variableGroup.LayoutTemplateOverrideHeader,
                LayoutTemplate = variableGroup.LayoutTemplate,
                LayoutTemplateOverrideFooter = variableGroup.LayoutTemplateOverrideFooter,
                LayoutTemplateFooter = variableGroup.LayoutTemplateFooter,
                Layout = variableGroup.Layout,
                IsNameDisplayed = variableGroup.IsNameDisplayed,
                IsElectronicSignatureRequired = variableGroup.IsElectronicSignatureRequired,
                HasPageBreakBefore = variableGroup.HasPageBreakBefore,
                VariableGroupName = variableGroup.VariableGroupName,
            };
        }

        /// <summary>
        /// Produces one definition per element in source order, each tagged with the owning
        /// variable's id passed in from ConvertVariable. An empty source gives an empty list.
        /// </summary>
        private static List<DataEntryVariablePickListDefinition> ConvertPicklistElements(int variableId, IList<IPickListElement> pickListElements)
        {
            var convertedPickListElements = new List<DataEntryVariablePickListDefinition>();
            foreach (var pickListElement in pickListElements)
            {
                var converted = ConvertPicklistElement(variableId, pickListElement);
                convertedPickListElements.Add(converted);
            }

            return convertedPickListElements;
        }

        /// <summary>
        /// Copies the element's id and value into the VariablePickList-prefixed properties. The
        /// display order, display name, data-entry override and missing-value flag are copied
        /// unchanged.
        /// </summary>
        private static DataEntryVariablePickListDefinition ConvertPicklistElement(int variableId, IPickListElement pickListElement)
        {
            return new DataEntryVariablePickListDefinition
            {
                VariableId = variableId,
                DataEntryOverride = pickListElement.DataEntryOverride,
                DisplayOrder = pickListElement.DisplayOrder,
                DisplayName = pickListElement.DisplayName,
                IsMissingValue = pickListElement.IsMissingValue,
                VariablePickListElementId = pickListElement.PickListElementId,
                VariablePickListElementValue = pickListElement.PickListElementValue,
            };
        }
    }
}
