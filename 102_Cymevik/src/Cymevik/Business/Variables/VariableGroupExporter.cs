using CymeVik.Common.Core.Utils;
using CymeVik.Core.ImportExportVersioning;
using System;
using System.Globalization;
using System.Xml;

namespace CymeVik.Business.Variables
{
    public class VariableGroupExporter
    {
        private readonly VariableGroup _variableGroup;

        public VariableGroupExporter(VariableGroup variableGroup)
        {
            _variableGroup = variableGroup;
        }

        /// <summary>
        /// Builds a standalone file whose root is "VariableGroup" and stamps it with the current
        /// format version, so the importer can later upgrade it before reading fields.
        /// </summary>
        public XmlDocument GetXml()
        {
            var document = new XmlDocument();
            var rootElement = XmlUtils.CreateRootElement(document, "VariableGroup");
            CreateVariableGroupNode(document, rootElement);
            // The version is set after the content is built; the importer reads it to decide which
            // upgrade steps to run.
            VariableGroupUpgrader.SetCurrentVersion(document);
            return document;
        }

        /// <summary>
        /// Public so the set exporter can fill a "VariableGroup" element nested under its own root;
        /// this method writes content only and sets no version.
        /// </summary>
        public void CreateVariableGroupNode(XmlDocument document, XmlElement variableGroupNode)
        {
            // Element names here must match what VariableGroupImporter reads; renaming one
            // silently drops that value on import, since a missing element reads as empty.
            CreateElement(document, variableGroupNode, "VariableGroupName", _variableGroup.VariableGroupName);
            CreateElement(document, variableGroupNode, "Description", _variableGroup.Description);
            CreateElement(document, variableGroupNode, "CssClass", _variableGroup.CssClass);
            CreateElement(document, variableGroupNode, "DefaultAnswerWidth", _variableGroup.DefaultAnswerWidth);
            CreateElement(document, variableGroupNode, "DefaultPromptWidth", _variableGroup.DefaultPromptWidth);
            CreateElement(document, variableGroupNode, "DefaultLeftColumnWidth", _variableGroup.DefaultLeftColumnWidth);
            CreateElement(document, variableGroupNode, "DefaultRightColumnWidth", _variableGroup.DefaultRightColumnWidth);
            CreateElement(document, variableGroupNode, "DisplayOrder", _variableGroup.DisplayOrder);
            CreateElement(document, variableGroupNode, "DisplayRequiredFieldIndicators", _variableGroup.DisplayRequiredFieldIndicators);
            CreateElement(document, variableGroupNode, "DisplayVariableNumbers", _variableGroup.DisplayVariableNumbers);
            CreateElement(document, variableGroupNode, "IsNameDisplayed", _variableGroup.IsNameDisplayed);
            CreateElement(document, variableGroupNode, "HasPageBreakBefore", _variableGroup.HasPageBreakBefore);
            CreateElement(document, variableGroupNode, "AllowDoubleDataEntry", _variableGroup.AllowDoubleDataEntry);
            CreateElement(document, variableGroupNode, "AllowOtherProjectsToCopy", _variableGroup.AllowOtherProjectsToCopy);
            CreateElement(document, variableGroupNode, "IsActive", _variableGroup.IsActive);
            CreateElement(document, variableGroupNode, "IsElectronicSignatureRequired", _variableGroup.IsElectronicSignatureRequired);

            // A group without an expression writes empty Expression and UserDefinedFunctions
            // elements, and the importer treats an empty Expression as "no expression".
            var expression = _variableGroup.VariableGroupExpression;
            CreateElement(document, variableGroupNode, "Expression", expression == null ? "" : expression.Expression);
            CreateElement(document, variableGroupNode, "UserDefinedFunctions", expression == null ? "" : expression.UserDefinedFunctions);

            CreateElement(document, variableGroupNode, "Layout", _variableGroup.Layout);
            CreateElement(document, variableGroupNode, "LayoutTemplateId", _variableGroup.LayoutTemplateId);
            CreateElement(document, variableGroupNode, "LayoutTemplate", _variableGroup.LayoutTemplate);
            CreateElement(document, variableGroupNode, "LayoutTemplateHeader", _variableGroup.LayoutTemplateHeader);
            CreateElement(document, variableGroupNode, "LayoutTemplateFooter", _variableGroup.LayoutTemplateFooter);
            CreateElement(document, variableGroupNode, "LayoutTemplateOverrideHeader", _variableGroup.LayoutTemplateOverrideHeader);
            CreateElement(document, variableGroupNode, "LayoutTemplateOverrideFooter", _variableGroup.LayoutTemplateOverrideFooter);

            // The Variables element is always written, even when there are no variables, because
            // the importer selects it without a null check.
            var variablesNode = XmlUtils.CreateNewElement(document, variableGroupNode, "Variables");

            // Each variable becomes one "Variable" child, in the order the collection yields them.
            foreach (Variable variable in _variableGroup.Variables)
            {
                XmlElement variableNode = XmlUtils.CreateNewElement(document, variablesNode, "Variable");
                PopulateVariableNode(document, variableNode, variable);
            }
        }

        /// <summary>
        /// Writes one variable's fields, then its pick-list and missing-value children as
        /// attributes on child elements.
        /// </summary>
        private static void PopulateVariableNode(XmlDocument document, XmlElement variableNode, Variable variable)
        {
            CreateElement(document, variableNode, "VariableName", variable.VariableName);
            CreateElement(document, variableNode, "AnswerWidth", variable.AnswerWidth);
            CreateElement(document, variableNode, "CssClass", variable.CssClass);
            CreateElement(document, variableNode, "Description", variable.Description);
            CreateElement(document, variableNode, "DataEntryPrompt", variable.DataEntryPrompt);
            CreateElement(document, variableNode, "DataExportName", variable.DataExportName);
            CreateElement(document, variableNode, "DisplayOrder", variable.DisplayOrder);
            CreateElement(document, variableNode, "VariableTypeId", variable.VariableTypeId);
            CreateElement(document, variableNode, "FieldSize", variable.FieldSize);
            CreateElement(document, variableNode, "DefaultValue", variable.DefaultValue);
            CreateElement(document, variableNode, "AnswerControlSuffix", variable.AnswerControlSuffix);
            CreateElement(document, variableNode, "IndentLevel", variable.IndentLevel);
            CreateElement(document, variableNode, "MinValue", variable.MinValue);
            CreateElement(document, variableNode, "MaxValue", variable.MaxValue);
            CreateElement(document, variableNode, "NotNumbered", variable.NotNumbered);
            CreateElement(document, variableNode, "NumberOfTextLines", variable.NumberOfTextLines);
            CreateElement(document, variableNode, "PromptWidth", variable.PromptWidth);
            CreateElement(document, variableNode, "LeftColumnWidth", variable.LeftColumnWidth);
            CreateElement(document, variableNode, "RightColumnWidth", variable.RightColumnWidth);
            CreateElement(document, variableNode, "RequiredTypeId", variable.RequiredTypeId);
            CreateElement(document, variableNode, "IsActive", variable.IsActive);
            CreateElement(document, variableNode, "IsExportable", variable.IsExportable);
            CreateElement(document, variableNode, "IsDeathDate", variable.IsDeathDate);
            CreateElement(document, variableNode, "IsDiscontinuationDate", variable.IsDiscontinuationDate);
            CreateElement(document, variableNode, "DisplayRequiredFieldIndicator", variable.DisplayRequiredFieldIndicator);
            CreateElement(document, variableNode, "AllowDoubleDataEntry", variable.AllowDoubleDataEntry);
            CreateElement(document, variableNode, "OwnedBy", variable.OwnedBy);
            CreateElement(document, variableNode, "Version", variable.Version);
            CreateElement(document, variableNode, "PublicId", variable.PublicId);
            CreateElement(document, variableNode, "LayoutTemplateId", variable.LayoutTemplateId);
            CreateElement(document, variableNode, "LayoutTemplate", variable.LayoutTemplate);
            CreateElement(document, variableNode, "IncludeMissingValuesForExpression", variable.IncludeMissingValuesForExpression);
            // A null expression is written as empty text rather than left out, so the element is
            // always present.
            CreateElement(document, variableNode, "Expression", variable.VariableExpression == null ? "" : variable.VariableExpression.Expression);
            CreateElement(document, variableNode, "UserDefinedFunctions", variable.VariableExpression == null ? "" : variable.VariableExpression.UserDefinedFunctions);

            // PickListElements and MissingValues are always written, even when empty, because the
            // importer dereferences both without checking for null.
            var pickListElementsNode = XmlUtils.CreateNewElement(document, variableNode, "PickListElements");

            foreach (VariablePickListElement pickListElement in variable.PickListElements)
            {
                XmlElement pickListElementNode = XmlUtils.CreateNewElement(document, pickListElementsNode, "PickListElement");

                // Pick-list values go in attributes, not child elements; the importer reads them
                // with GetAttribute under these same names.
                SetAttribute(pickListElementNode, "DisplayOrder", pickListElement.DisplayOrder);
                SetAttribute(pickListElementNode, "DisplayName", pickListElement.DisplayName);
                SetAttribute(pickListElementNode, "DataEntryOverride", pickListElement.DataEntryOverride);
                // The attribute name differs from the property name; the importer looks up
                // "VariablePickListElementValue".
                SetAttribute(pickListElementNode, "VariablePickListElementValue", pickListElement.PickListElementValue);
                SetAttribute(pickListElementNode, "IsMissingValue", pickListElement.IsMissingValue);
            }

            var missingValuesNode = XmlUtils.CreateNewElement(document, variableNode, "MissingValues");

            foreach (VariableMissingValue missingValue in variable.MissingValues)
            {
                XmlElement missingValueNode = XmlUtils.CreateNewElement(document, missingValuesNode, "MissingValue");

                SetAttribute(missingValueNode, "DisplayOrder", missingValue.DisplayOrder);
                SetAttribute(missingValueNode, "DisplayName", missingValue.DisplayName);
                // Begin and End are both read back as required numbers; the importer takes .Value
                // on them.
                SetAttribute(missingValueNode, "MissingValueBegin", missingValue.MissingValueBegin);
                SetAttribute(missingValueNode, "MissingValueEnd", missingValue.MissingValueEnd);
            }
        }

        private static void SetAttribute(XmlElement node, string name, string value)
        {
            node.SetAttribute(name, value);
        }

        private static void SetAttribute(XmlElement node, string name, int value)
        {
            node.SetAttribute(name, value.ToString());
        }

        private static void SetAttribute(XmlElement node, string name, double value)
        {
            // The invariant culture keeps the decimal point whatever the machine's culture, so
            // 1.5 is always written "1.5".
            node.SetAttribute(name, value.ToString(CultureInfo.InvariantCulture));
        }

        private static void SetAttribute(XmlElement node, string name, bool value)
        {
            // Writes "True" or "False", which bool.Parse accepts on import.
            node.SetAttribute(name, value.ToString());
        }

        private static void CreateElement(XmlDocument document, XmlElement node, string name, string value)
        {
            var element = XmlUtils.CreateNewElement(document, node, name);
            element.InnerText = value;
        }

        private static void CreateElement(XmlDocument document, XmlElement node, string name, bool value)
        {
            CreateElement(document, node, name, value.ToString());
        }

        /// <summary>
        /// A null number is written as an empty element, which the nullable readers on import turn
        /// back into null.
        /// </summary>
        private static void CreateElement(XmlDocument document, XmlElement node, string name, double? value)
        {
            if (value == null)
            {
                CreateElement(document, node, name, "");
                return;
            }
            // Same invariant formatting as the double attribute writer.
            CreateElement(document, node, name, value.Value.ToString(CultureInfo.InvariantCulture));
        }

        private static void CreateElement(XmlDocument document, XmlElement node, string name, int? value)
        {
            if (value == null)
            {
                CreateElement(document, node, name, "");
                return;
            }
            CreateElement(document, node, name, value.ToString());
        }
    }
}
