/*
 * Rebuilds a group's variables from the "variables" element that VariableDataExport writes,
 * creating one new variable in the group per child element. For each child it checks the "code"
 * attribute against codes already in the group, then fills in attributes, numeric calculation,
 * layout, pick list and missing values. The caller's flags decide whether clashing codes are
 * renamed or gathered and rejected, and whether the file's double data entry, death date and
 * discontinuation date settings are kept. A text variable without a length, or any clash when
 * renaming is not allowed, ends the import with an exception.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.VariableGroups
{
    public static class VariableDataImport
    {
        public static void ImportData(VariableGroup variableGroup, bool allowVariableCodesToChange, bool? allowDoubleDataEntryOverride, bool isDeathDateSet, bool isDiscontinuationDateSet, XmlElement variableGroupNode)
        {
            XmlElement variablesNode = variableGroupNode["variables"];
            // A group node without a "variables" child imports no variables and raises no error.
            if (variablesNode == null)
            {
                return;
            }
            IList<Variable> variablesWithDuplicateCodes = new List<Variable>();
            // Each child node is cast to XmlElement, so every child must be an element. Each one
            // becomes a variable whatever its tag name.
            foreach (XmlElement variableNode in variablesNode)
            {
                Variable variable = variableGroup.CreateNewVariable();
                string dataExportName = GetDataExportName(variableNode);
                // The check uses the code read straight from the node, before SetAttributes
                // assigns it to the new variable. It passes a fresh Identity and treats a non-null
                // result from IsDataExportNameUnique as a clash.
                bool isDuplicate = variableGroup.IsDataExportNameUnique(dataExportName, new Identity()) != null;
                // When renaming is not allowed, the variable is only recorded here and the loop
                // carries on. This way every clash in the file is gathered before HandleDuplicates
                // throws.
                if (isDuplicate && !allowVariableCodesToChange)
                {
                    variablesWithDuplicateCodes.Add(variable);
                }

                SetAttributes(variable, allowDoubleDataEntryOverride, isDeathDateSet, isDiscontinuationDateSet, variableNode);
                if (isDuplicate && allowVariableCodesToChange)
                {
                    // Renaming has to follow SetAttributes, because that call copies the file's
                    // code and would overwrite the new name. GetVariableExportNameForCopy receives
                    // the file's code to derive the replacement.
                    variable.DataExportName = variableGroup.GetVariableExportNameForCopy(variable.DataExportName);
                }
                SetNumericCalculation(variableGroup, variable, variableNode);
                SetLayout(variable, variableNode);
                SetPickLists(variable, variableNode);
                SetMissingValues(variable, variableNode);
            }
            // Clashing codes that may change are renamed before each expression is built. Other
            // clashes are reported only after every question has been built.
            HandleDuplicates(variableGroup, allowVariableCodesToChange, variablesWithDuplicateCodes);
        }

        /// <summary>
        /// Does nothing for an empty list. Otherwise it either renames every recorded variable or
        /// throws with the codes listed. For clashing codes AGE and SEX, the message ends
        /// "Duplicates: AGE, SEX, ".
        /// </summary>
        private static void HandleDuplicates(VariableGroup variableGroup, bool allowVariableCodesToChange, IList<Variable> variablesWithDuplicateCodes)
        {
            if (variablesWithDuplicateCodes.Count == 0)
            {
                return;
            }
            if (allowVariableCodesToChange)
            {
                foreach (var variable in variablesWithDuplicateCodes)
                {
                    variable.DataExportName = variableGroup.GetVariableExportNameForCopy(variable.DataExportName);
                }
            }
            else
            {
                string duplicateCodes = "";
                foreach (var variable in variablesWithDuplicateCodes)
                {
                    duplicateCodes += variable.DataExportName + ", ";
                }
                throw new Exception("All variables must have unique codes for this type of import. Duplicates: " + duplicateCodes);
            }
        }

        /// <summary>
        /// The type is resolved first because the double data entry rule below needs it before
        /// variable.VariableType is assigned.
        /// </summary>
        private static void SetAttributes(Variable variable, bool? allowDoubleDataEntryOverride, bool isDeathDateSet, bool isDiscontinuationDateSet, XmlElement variableNode)
        {
            VariableType variableType = VariableType.GetByDescription(variableNode.GetAttribute("type"));

            variable.VariableName = variableNode.GetAttribute("name");
            variable.IsActive = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("active"), false);
            if (allowDoubleDataEntryOverride != null)
            {
                // A non-null override replaces the file's setting, but only types whose
                // CanBeDoubleDataEntered is true can take it. An override of true on a type that
                // cannot be double entered still yields false, and an override of false turns it
                // off for every type.
                variable.AllowDoubleDataEntry = variableType.CanBeDoubleDataEntered() && allowDoubleDataEntryOverride.Value;
            }
            else
            {
                variable.AllowDoubleDataEntry = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("allowDoubleDataEntry"), false);
            }
            variable.DataExportName = GetDataExportName(variableNode);
            variable.DefaultValue = variableNode.GetAttribute("default");
            variable.DataEntryPrompt = variableNode.GetAttribute("dataEntryPrompt");
            // When the caller passes isDeathDateSet as true, every imported variable gets false
            // here whatever the file says; otherwise the file's flag is used. The discontinuation
            // date on the next line follows the same rule with its own flag.
            variable.IsDeathDate = !isDeathDateSet && ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("deathDate"), false);
            variable.IsDiscontinuationDate = !isDiscontinuationDateSet && ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("discontinuationDate"), false);
            // The exported displayOrder is read as a double into DisplayOrderNew, not back into
            // DisplayOrder.
            variable.DisplayOrderNew = variableNode.GetAttr<double>("displayOrder");
            variable.IsExportable = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("exportable"), false);
            variable.IncludeMissingValuesForExpression = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("includeMissingValuesForExpression"), false);
            variable.FieldSize = variableNode.GetAttr<int?>("length");
            variable.MinValue = variableNode.GetAttribute("min");
            variable.MaxValue = variableNode.GetAttribute("max");
            variable.NumberOfTextLines = variableNode.GetAttr<int?>("numberOfLines");
            variable.RequiredType = IdConverter.GetRequiredTypeFromText(variableNode.GetAttribute("required"));
            variable.SubjectSearchParameter = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("subjectSearchParameter"), false);
            variable.VariableType = variableType;
            variable.Description = variableNode.GetInnerText("description");
            variable.AnswerControlSuffix = variableNode.GetInnerText("answerControlSuffix");

            // For text variables, a null FieldSize after reading "length" ends the whole import
            // with an exception at this variable.
            if (variable.VariableType == VariableType.Text && variable.FieldSize == null)
            {
                throw new Exception("Length is required for variables of type text, but is not set on variable: " + variable.Name);
            }
        }

        private static string GetDataExportName(XmlElement variableNode)
        {
            return variableNode.GetAttribute("code");
        }

        /// <summary>
        /// Without a numericCalculation element, this method leaves VariableExpression untouched.
        /// The expression is built from the group's alias provider and the variable's current code.
        /// </summary>
        private static void SetNumericCalculation(VariableGroup variableGroup, Variable variable, XmlElement variableNode)
        {
            XmlElement numericCalculationNode = variableNode["numericCalculation"];
            if (numericCalculationNode == null)
            {
                return;
            }
            VariableExpression variableExpression = ImportExportUtils.CreateVariableExpressionFromXml(variableGroup.VariableAliasProvider, variable.DataExportName, numericCalculationNode);
            variable.VariableExpression = variableExpression;
        }

        private static void SetLayout(Variable variable, XmlElement variableNode)
        {
            XmlElement layoutNode = variableNode["layout"];
            if (layoutNode == null)
            {
                return;
            }
            // IdConverter maps the type text back to the enum, and its integer value is stored in
            // LayoutTemplateId. The template text is read for every type, even though the exporter
            // writes it only for Custom layouts.
            variable.LayoutTemplateId = (int)IdConverter.GetLayoutTemplateTypeFromText(layoutNode.GetAttribute("type"));
            variable.AnswerWidth = layoutNode.GetAttr<int?>("answerWidth");
            variable.CssClass = layoutNode.GetAttribute("cssClass");
            variable.DisplayRequiredFieldIndicator = ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("displayRequiredFieldIndicator"), false);
            variable.IndentLevel = layoutNode.GetAttr<int?>("indentLevel");
            variable.LeftColumnWidth = layoutNode.GetAttr<int?>("leftColumnWidth");
            variable.PromptWidth = layoutNode.GetAttr<int?>("promptWidth");
            variable.NotNumbered = ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("notNumbered"), false);
            variable.RightColumnWidth = layoutNode.GetAttr<int?>("rightColumnWidth");
            variable.LayoutTemplate = layoutNode.GetInnerText("layoutTemplate");
        }

        private static void SetMissingValues(Variable variable, XmlElement variableNode)
        {
            XmlElement missingValuesNode = variableNode["missingValues"];
            if (missingValuesNode == null)
            {
                return;
            }

            // SelectNodes with a plain name matches only direct "missingValue" children, so other
            // elements inside the section are skipped.
            XmlNodeList missingValueNodes = missingValuesNode.SelectNodes("missingValue");
            if (missingValueNodes == null)
            {
                return;
            }
            foreach (XmlElement missingValueNode in missingValueNodes)
            {
                double begin = missingValueNode.GetAttr<double>("begin");
                double end = missingValueNode.GetAttr<double>("end");
                string name = missingValueNode.GetAttribute("name");
                // Begin and end are read as doubles, so an exported range with begin="97" end="99"
                // comes back as 97.0 to 99.0 under the exported name.
                variable.CreateNewMissingValue(begin, end, name);
            }
        }

        private static void SetPickLists(Variable variable, XmlElement variableNode)
        {
            XmlElement pickListElementsNode = variableNode["pickListElements"];
            if (pickListElementsNode == null)
            {
                return;
            }

            XmlNodeList pickListElementNodes = pickListElementsNode.SelectNodes("pickListElement");
            if (pickListElementNodes == null)
            {
                return;
            }
            foreach (XmlElement pickListElementNode in pickListElementNodes)
            {
                double value = pickListElementNode.GetAttr<double>("value");
                string displayName = pickListElementNode.GetAttribute("displayName");
                // The cast assumes CreateNewPickListElement returns a VariablePickListElement.
                // Value and display name are set at creation; display order, missing-value flag
                // and data entry override are set afterwards through that concrete type.
                VariablePickListElement variablePickListElement = (VariablePickListElement)variable.CreateNewPickListElement(value, displayName);
                variablePickListElement.DisplayOrder = pickListElementNode.GetAttr<int>("displayOrder");
                variablePickListElement.IsMissingValue = ImportExportUtils.GetBooleanFromText(pickListElementNode.GetAttr("missingValue"), false);
                variablePickListElement.DataEntryOverride = pickListElementNode.GetInnerText("dataEntryOverride");
            }
        }
    }
}
