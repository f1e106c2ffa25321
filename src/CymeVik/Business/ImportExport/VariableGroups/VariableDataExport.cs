/*
 * Writes a variable group's variables into an XML document and numbers each one with an export id
 * that later lookups can use. ExportData appends one "variables" element. Under it, each variable
 * gets a "variable" element holding its attributes, a layout child, a numeric-calculation
 * expression, and optional pick-list and missing-value children. Every exported variable gets the
 * next id in the sequence "VID-1", "VID-2", and so on, stored against its VariableId. The counter
 * and the map belong to the instance and carry over between ExportData calls, so ids stay unique
 * across several groups exported by one instance. GetExportId only answers for variables that this
 * instance has already exported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.VariableGroups
{
    public class VariableDataExport
    {
        /// <summary>
        /// Maps VariableId to its export id. Only GetNextExportId adds to it, and GetExportId reads
        /// it.
        /// </summary>
        private readonly IDictionary<int, string> _variableIdToExportIdMapping = new Dictionary<int, string>();
        /// <summary>
        /// Number used in the next export id. It starts at 1 and goes up by one each time an id is
        /// handed out.
        /// </summary>
        private int _nextExportId = 1;

        /// <summary>
        /// Appends the "variables" element even when the group has no variables, so an empty group
        /// still yields an empty element. Variables are numbered in the order the group lists them.
        /// </summary>
        public void ExportData(VariableGroup variableGroup, XmlDocument document, XmlElement variableGroupNode)
        {
            var variablesNode = XmlUtils.CreateElement(document, variableGroupNode, "variables");

            foreach (Variable variable in variableGroup.Variables)
            {
                var variableNode = XmlUtils.CreateElement(document, variablesNode, "variable");

                // The id is made before any other child is written. For example, the third
                // variable exported by a new instance gets "VID-3".
                var id = GetNextExportId(variable.VariableId);

                variableNode.SetAttribute("id", id);

                SetAttributes(variable, document, variableNode);
                AddLayoutNode(variable, document, variableNode);
                // The element is named "numericCalculation", which is the name
                // VariableDataImport.SetNumericCalculation looks for when reading it back.
                ImportExportUtils.AddExpressionNode(variable.VariableExpression, document, variableNode, "numericCalculation");
                AddPickListNode(variable.PickListElements, document, variableNode);
                AddMissingValuesNode(variable.MissingValues, document, variableNode);
            }
        }

        /// <summary>
        /// Adds a "layout" child. The template type is turned into text by IdConverter and booleans
        /// by GetTextForBoolean, and each remaining layout property becomes one attribute.
        /// </summary>
        private static void AddLayoutNode(IVariableExt variable, XmlDocument document, XmlElement variableNode)
        {
            var layoutNode = XmlUtils.CreateElement(document, variableNode, "layout");

            layoutNode.SetAttribute("type", IdConverter.GetLayoutTemplateTypeText(variable.LayoutTemplateType));

            layoutNode.SetAttribute("answerWidth", variable.AnswerWidth.ToString());
            layoutNode.SetAttribute("cssClass", variable.CssClass);
            layoutNode.SetAttribute("smallCssClass", variable.SmallCssClass);
            layoutNode.SetAttribute("mediumCssClass", variable.MediumCssClass);
            layoutNode.SetAttribute("largeCssClass", variable.LargeCssClass);
            layoutNode.SetAttribute("extraLargeCssClass", variable.ExtraLargeCssClass);
            layoutNode.SetAttribute("displayRequiredFieldIndicator", ImportExportUtils.GetTextForBoolean(variable.DisplayRequiredFieldIndicator));
            layoutNode.SetAttribute("includeInMatrix", ImportExportUtils.GetTextForBoolean(variable.IncludeInMatrix));
            layoutNode.SetAttribute("indentLevel", variable.IndentLevel.ToString());
            layoutNode.SetAttribute("leftColumnWidth", variable.LeftColumnWidth.ToString());
            layoutNode.SetAttribute("matrixFormat", ImportExportUtils.GetTextForBoolean(variable.MatrixFormat));
            layoutNode.SetAttribute("notNumbered", ImportExportUtils.GetTextForBoolean(variable.NotNumbered));
            layoutNode.SetAttribute("pageBreakBefore", ImportExportUtils.GetTextForBoolean(variable.PageBreakBefore));
            layoutNode.SetAttribute("pageBreakAfter", ImportExportUtils.GetTextForBoolean(variable.PageBreakAfter));
            layoutNode.SetAttribute("promptWidth", variable.PromptWidth.ToString());
            layoutNode.SetAttribute("rightColumnWidth", variable.RightColumnWidth.ToString());

            // The template body is written as CDATA only for the UserDefined template type. Other
            // types export no "layoutTemplate" child.
            if (variable.LayoutTemplateType == LayoutTemplateType.UserDefined)
            {
                XmlUtils.CreateElementAndAddCData(document, layoutNode, "layoutTemplate", variable.LayoutTemplate);
            }
        }

        /// <summary>
        /// Writes nothing, not even an empty container, when the list is empty. Each range becomes
        /// one "missingValue" element with begin, end and name.
        /// </summary>
        private static void AddMissingValuesNode(IList<IMissingValue> missingValues, XmlDocument document, XmlElement variableNode)
        {
            if (missingValues.Count == 0)
            {
                return;
            }

            var missingValuesNode = XmlUtils.CreateElement(document, variableNode, "missingValues");

            foreach (var missingValue in missingValues)
            {
                var pickListElementNode = XmlUtils.CreateElement(document, missingValuesNode, "missingValue");

                // The invariant culture keeps the decimal separator fixed whatever the server
                // culture is: 2.5 is always written as "2.5", never "2,5".
                pickListElementNode.SetAttribute("begin", missingValue.BeginValue.ToString(CultureInfo.InvariantCulture));
                pickListElementNode.SetAttribute("end", missingValue.EndValue.ToString(CultureInfo.InvariantCulture));
                pickListElementNode.SetAttribute("name", missingValue.DisplayName);
            }
        }

        /// <summary>
        /// Skips empty lists, as AddMissingValuesNode does. Each element records its value, display
        /// name, display order and missing-value flag.
        /// </summary>
        private static void AddPickListNode(IList<IPickListElement> pickListElements, XmlDocument document, XmlElement variableNode)
        {
            if (pickListElements.Count == 0)
            {
                return;
            }

            var pickListElementsNode = XmlUtils.CreateElement(document, variableNode, "pickListElements");

            foreach (var pickListElement in pickListElements)
            {
                var pickListElementNode = XmlUtils.CreateElement(document, pickListElementsNode, "pickListElement");

                // The invariant culture is used so the numeric value's text does not depend on the
                // current culture.
                pickListElementNode.SetAttribute("value", pickListElement.PickListElementValue.ToString(CultureInfo.InvariantCulture));
                pickListElementNode.SetAttribute("displayName", pickListElement.DisplayName);
                pickListElementNode.SetAttribute("displayOrder", pickListElement.DisplayOrder.ToString());
                pickListElementNode.SetAttribute("missingValue", ImportExportUtils.GetTextForBoolean(pickListElement.IsMissingValue));

                // The override text is added as a CDATA child only when it is non-empty, so an
                // empty override produces no child element.
                if (!String.IsNullOrEmpty(pickListElement.DataEntryOverride))
                {
                    XmlUtils.CreateElementAndAddCData(document, pickListElementNode, "dataEntryOverride", pickListElement.DataEntryOverride);
                }
            }
        }

        /// <summary>
        /// Copies the variable's flat properties onto the "variable" element. The "length"
        /// attribute comes from FieldSize, and "type" comes from the type's Description, which the
        /// import turns back into a type with VariableType.GetByDescription.
        /// </summary>
        private static void SetAttributes(Variable variable, XmlDocument document, XmlElement variableNode)
        {
            variableNode.SetAttribute("name", variable.VariableName);
            variableNode.SetAttribute("active", ImportExportUtils.GetTextForBoolean(variable.IsActive));
            variableNode.SetAttribute("allowDoubleDataEntry", ImportExportUtils.GetTextForBoolean(variable.AllowDoubleDataEntry));
            variableNode.SetAttribute("code", variable.Code);
            variableNode.SetAttribute("default", variable.DefaultValue);
            variableNode.SetAttribute("dataEntryPrompt", variable.DataEntryPrompt);
            variableNode.SetAttribute("deathDate", ImportExportUtils.GetTextForBoolean(variable.IsDeathDate));
            variableNode.SetAttribute("discontinuationDate", ImportExportUtils.GetTextForBoolean(variable.IsDiscontinuationDate));
            variableNode.SetAttribute("displayOrder", variable.DisplayOrder.ToString());
            variableNode.SetAttribute("exportable", ImportExportUtils.GetTextForBoolean(variable.IsExportable));
            variableNode.SetAttribute("help", variable.Help);
            variableNode.SetAttribute("hint", variable.Hint);
            variableNode.SetAttribute("includeMissingValuesForExpression", ImportExportUtils.GetTextForBoolean(variable.IncludeMissingValuesForExpression));
            variableNode.SetAttribute("inputMask", variable.InputMask);
            variableNode.SetAttribute("instructions", variable.Instructions);
            variableNode.SetAttribute("length", variable.FieldSize.ToString());
            variableNode.SetAttribute("min", variable.MinValue);
            variableNode.SetAttribute("max", variable.MaxValue);
            variableNode.SetAttribute("multiline", ImportExportUtils.GetTextForBoolean(variable.Multiline));
            variableNode.SetAttribute("numberOfLines", variable.NumberOfTextLines.ToString());
            variableNode.SetAttribute("placeholderText", variable.PlaceholderText);
            variableNode.SetAttribute("required", IdConverter.GetRequiredTypeText(variable.RequiredType));
            variableNode.SetAttribute("subjectSearchParameter", ImportExportUtils.GetTextForBoolean(variable.SubjectSearchParameter));
            variableNode.SetAttribute("trackHistory", ImportExportUtils.GetTextForBoolean(variable.TrackHistory));
            variableNode.SetAttribute("type", variable.VariableType.Description);

            // Description and AnswerControlSuffix are written as CDATA child elements, and only
            // when non-empty, so plain fields carry no empty children.
            if (!String.IsNullOrEmpty(variable.Description))
            {
                XmlUtils.CreateElementAndAddCData(document, variableNode, "description", variable.Description);
            }

            if (!String.IsNullOrEmpty(variable.AnswerControlSuffix))
            {
                XmlUtils.CreateElementAndAddCData(document, variableNode, "answerControlSuffix", variable.AnswerControlSuffix);
            }
        }

        /// <summary>
        /// Returns the export id this instance gave to the variable. It throws if that variable has
        /// not gone through ExportData on this instance.
        /// </summary>
        public string GetExportId(int variableId)
        {
            string exportId;

            if (_variableIdToExportIdMapping.TryGetValue(variableId, out exportId))
            {
                return exportId;
            }

            throw new Exception("Could not find ExportId for Variable Id: " + variableId);
        }

        /// <summary>
        /// Post-increment: the first call returns "VID-1" and leaves the counter at 2. If the same
        /// VariableId comes in twice, Dictionary.Add throws, but the counter has already moved on
        /// by then.
        /// </summary>
        private string GetNextExportId(int variableId)
        {
            var exportId = "VID-" + _nextExportId++;

            _variableIdToExportIdMapping.Add(variableId, exportId);

            return exportId;
        }
    }
}
