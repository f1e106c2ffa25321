/*
 * Writes each variable of a group into a "variables" element under the group's XML node, with one
 * "variable" child per entry in variableGroup.Variables. Each child gets its scalar settings as
 * attributes, then a layout element, a numericCalculation expression, and optional pick list and
 * missing value sections, in that order. Booleans go through ImportExportUtils.GetTextForBoolean
 * and enum-like values through IdConverter, so those helpers decide their text form.
 * VariableDataImport reads back the same element and attribute names, so renaming one side needs
 * the same change on the other.
 */
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.VariableGroups
{
    public static class VariableDataExport
    {
        public static void ExportData(VariableGroup variableGroup, XmlDocument document, XmlElement variableGroupNode)
        {
            // The variables element is created before the loop, so a group with no variables still
            // gets an empty "variables" child.
            XmlElement variablesNode = XmlUtils.CreateNewElement(document, variableGroupNode, "variables");
            foreach (Variable variable in variableGroup.Variables)
            {
                XmlElement variableNode = XmlUtils.CreateNewElement(document, variablesNode, "variable");

                SetAttributes(variable, document, variableNode);
                AddLayoutNode(variable, document, variableNode);
                // The expression goes under an element named "numericCalculation". The group
                // exporter calls the same helper with "dependency", so the element name is what
                // tells the two kinds apart in the file.
                ImportExportUtils.AddExpressionNode(variable.VariableExpression, document, variableNode, "numericCalculation");
                AddPickListNode(variable.PickListElements, document, variableNode);
                AddMissingValuesNode(variable.MissingValues, document, variableNode);
            }
        }

        /// <summary>
        /// Always writes a layout element, even for a variable whose layout settings are all
        /// defaults. The type text is built with false as IdConverter's second argument, while the
        /// group exporter passes true.
        /// </summary>
        private static void AddLayoutNode(IVariableExt variable, XmlDocument document, XmlElement variableNode)
        {
            XmlElement layoutNode = XmlUtils.CreateNewElement(document, variableNode, "layout");

            layoutNode.SetAttribute("type", IdConverter.GetLayoutTemplateTypeText(variable.LayoutTemplateType, false));
            layoutNode.SetAttribute("answerWidth", variable.AnswerWidth.ToString());
            layoutNode.SetAttribute("cssClass", variable.CssClass);
            layoutNode.SetAttribute("displayRequiredFieldIndicator", ImportExportUtils.GetTextForBoolean(variable.DisplayRequiredFieldIndicator));
            layoutNode.SetAttribute("indentLevel", variable.IndentLevel.ToString());
            layoutNode.SetAttribute("leftColumnWidth", variable.LeftColumnWidth.ToString());
            layoutNode.SetAttribute("promptWidth", variable.PromptWidth.ToString());
            layoutNode.SetAttribute("notNumbered", ImportExportUtils.GetTextForBoolean(variable.NotNumbered));
            layoutNode.SetAttribute("rightColumnWidth", variable.RightColumnWidth.ToString());
            // Only a Custom layout carries its template text, as a CDATA child so that markup in
            // it is kept unescaped. For any other type the template is not exported.
            if (variable.LayoutTemplateType == LayoutTemplateType.Custom)
            {
                XmlUtils.CreateElementAndAddCData(document, layoutNode, "layoutTemplate", variable.LayoutTemplate);
            }
        }

        /// <summary>
        /// Returns before creating anything when the list is empty, so a variable without missing
        /// values has no "missingValues" element. The importer treats an absent element as having
        /// none.
        /// </summary>
        private static void AddMissingValuesNode(IList<IMissingValue> missingValues, XmlDocument document, XmlElement variableNode)
        {
            if (missingValues.Count == 0)
            {
                return;
            }
            XmlElement missingValuesNode = XmlUtils.CreateNewElement(document, variableNode, "missingValues");
            foreach (var missingValue in missingValues)
            {
                XmlElement missingValueNode = XmlUtils.CreateNewElement(document, missingValuesNode, "missingValue");
                // A range such as 97 to 99 named "Unknown" becomes begin="97" end="99"
                // name="Unknown".
                missingValueNode.SetAttribute("begin", missingValue.BeginValue.ToString());
                missingValueNode.SetAttribute("end", missingValue.EndValue.ToString());
                missingValueNode.SetAttribute("name", missingValue.DisplayName);
            }
        }

        /// <summary>
        /// As with missing values, the pick list section is left out when the list is empty. Each
        /// option records its value, display name, display order and missing-value flag as
        /// attributes.
        /// </summary>
        private static void AddPickListNode(IList<IPickListElement> pickListElements, XmlDocument document, XmlElement variableNode)
        {
            if (pickListElements.Count == 0)
            {
                return;
            }
            XmlElement pickListElementsNode = XmlUtils.CreateNewElement(document, variableNode, "pickListElements");
            foreach (var pickListElement in pickListElements)
            {
                XmlElement pickListElementNode = XmlUtils.CreateNewElement(document, pickListElementsNode, "pickListElement");
                pickListElementNode.SetAttribute("value", pickListElement.PickListElementValue.ToString());
                pickListElementNode.SetAttribute("displayName", pickListElement.DisplayName);
                pickListElementNode.SetAttribute("displayOrder", pickListElement.DisplayOrder.ToString());
                pickListElementNode.SetAttribute("missingValue", ImportExportUtils.GetTextForBoolean(pickListElement.IsMissingValue));
                // The dataEntryOverride child appears only for non-empty text, so null and empty
                // both export as no element.
                if (!string.IsNullOrEmpty(pickListElement.DataEntryOverride))
                {
                    XmlUtils.CreateElementAndAddCData(document, pickListElementNode, "dataEntryOverride", pickListElement.DataEntryOverride);
                }
            }
        }

        /// <summary>
        /// Property and attribute names differ in places: "code" holds DataExportName, "length"
        /// holds FieldSize, and "numberOfLines" holds NumberOfTextLines. "type" holds the
        /// VariableType's Description, which the importer turns back into a type through
        /// VariableType.GetByDescription.
        /// </summary>
        private static void SetAttributes(Variable variable, XmlDocument document, XmlElement variableNode)
        {
            variableNode.SetAttribute("name", variable.VariableName);
            variableNode.SetAttribute("active", ImportExportUtils.GetTextForBoolean(variable.IsActive));
            variableNode.SetAttribute("allowDoubleDataEntry", ImportExportUtils.GetTextForBoolean(variable.AllowDoubleDataEntry));
            variableNode.SetAttribute("code", variable.DataExportName);
            variableNode.SetAttribute("default", variable.DefaultValue);
            variableNode.SetAttribute("dataEntryPrompt", variable.DataEntryPrompt);
            variableNode.SetAttribute("deathDate", ImportExportUtils.GetTextForBoolean(variable.IsDeathDate));
            variableNode.SetAttribute("discontinuationDate", ImportExportUtils.GetTextForBoolean(variable.IsDiscontinuationDate));
            variableNode.SetAttribute("displayOrder", variable.DisplayOrder.ToString());
            variableNode.SetAttribute("exportable", ImportExportUtils.GetTextForBoolean(variable.IsExportable));
            variableNode.SetAttribute("includeMissingValuesForExpression", ImportExportUtils.GetTextForBoolean(variable.IncludeMissingValuesForExpression));
            variableNode.SetAttribute("length", variable.FieldSize.ToString());
            variableNode.SetAttribute("min", variable.MinValue);
            variableNode.SetAttribute("max", variable.MaxValue);
            variableNode.SetAttribute("numberOfLines", variable.NumberOfTextLines.ToString());
            variableNode.SetAttribute("required", IdConverter.GetRequiredTypeText(variable.RequiredType));
            variableNode.SetAttribute("subjectSearchParameter", ImportExportUtils.GetTextForBoolean(variable.SubjectSearchParameter));
            variableNode.SetAttribute("type", variable.VariableType.Description);
            // Description and answer control suffix are free text, so they go into CDATA child
            // elements rather than attributes, and only when non-empty.
            if (!string.IsNullOrEmpty(variable.Description))
            {
                XmlUtils.CreateElementAndAddCData(document, variableNode, "description", variable.Description);
            }
            if (!string.IsNullOrEmpty(variable.AnswerControlSuffix))
            {
                XmlUtils.CreateElementAndAddCData(document, variableNode, "answerControlSuffix", variable.AnswerControlSuffix);
            }
        }
    }
}
