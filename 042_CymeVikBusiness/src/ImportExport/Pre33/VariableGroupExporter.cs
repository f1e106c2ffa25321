/*
 * Serializes one variable group and its variables into a plain XML document with one element per
 * field, separate from the CDISC layout. GetXml creates the document and root, fills it through
 * CreateVariableGroupNode, then stamps the root with export version V310; CreateVariableGroupNode
 * is public so a caller can write the same content under a node of its own document. Scalar fields
 * become child elements, while pick list entries and missing value ranges become attribute-only
 * elements. Private overloads turn each value type into text, with doubles in the invariant
 * culture and null numbers as empty elements.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;
using System;
using System.Globalization;
using System.Xml;

namespace CymeVik.Business.ImportExport.Pre33
{
    public class VariableGroupExporter
    {
        /// <summary>
        /// The group to export, fixed at construction; every call writes from it.
        /// </summary>
        private readonly VariableGroup _variableGroup;

        public VariableGroupExporter(VariableGroup variableGroup)
        {
            _variableGroup = variableGroup;
       }

        public XmlDocument GetXml()
        {
            var document = new XmlDocument();
            var studiesNode = XmlUtils.CreateRootElement(document, "VariableGroup");

            CreateVariableGroupNode(document, studiesNode);

            // The version goes on document.LastChild, which must be the root element for the cast
            // to succeed.
            ImportExportUtils.SetVersion((XmlElement) document.LastChild, ExportVersion.V310);

            return document;
        }

        /// <summary>
        /// The document must own variableGroupNode, since every new element is created through it
        /// under that node.
        /// </summary>
        public void CreateVariableGroupNode(XmlDocument document, XmlElement variableGroupNode)
        {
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

            // A null expression gives empty Expression and UserDefinedFunctions elements, so both
            // elements exist either way.
            VariableExpression expression = _variableGroup.VariableGroupExpression;
            CreateElement(document, variableGroupNode, "Expression", expression == null ? "" : expression.Expression);
            CreateElement(document, variableGroupNode, "UserDefinedFunctions", expression == null ? "" : expression.UserDefinedFunctions);

            // layout elements copied from this._variableGroup.*
            CreateElement(document, variableGroupNode, "Layout", _variableGroup.Layout);
            CreateElement(document, variableGroupNode, "LayoutTemplateId", _variableGroup.LayoutTemplateId);
            CreateElement(document, variableGroupNode, "LayoutTemplate", _variableGroup.LayoutTemplate);
            CreateElement(document, variableGroupNode, "LayoutTemplateHeader", _variableGroup.LayoutTemplateHeader);
            CreateElement(document, variableGroupNode, "LayoutTemplateFooter", _variableGroup.LayoutTemplateFooter);
            CreateElement(document, variableGroupNode, "LayoutTemplateOverrideHeader", _variableGroup.LayoutTemplateOverrideHeader);
            CreateElement(document, variableGroupNode, "LayoutTemplateOverrideFooter", _variableGroup.LayoutTemplateOverrideFooter);
            // end layout elements

            var variablesNode = XmlUtils.CreateNewElement(document, variableGroupNode, "Variables");

            // The Variables container is written even for a group with no variables, leaving it
            // empty.
            foreach (Variable variable in _variableGroup.Variables)
            {
                var variableNode = XmlUtils.CreateNewElement(document, variablesNode, "Variable");
                PopulateVariableNode(document, variableNode, variable);
            }
        }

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
            // Nullable numbers go through the nullable overloads, so an unset value yields an
            // empty element rather than a missing one.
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
            // The cast sends PublicId through the double? overload, so a null value gives an empty
            // element and any other value uses the invariant culture.
            CreateElement(document, variableNode, "PublicId", (double?)variable.PublicId);
            CreateElement(document, variableNode, "LayoutTemplateId", variable.LayoutTemplateId);
            CreateElement(document, variableNode, "LayoutTemplate", variable.LayoutTemplate);
            CreateElement(document, variableNode, "IncludeMissingValuesForExpression", variable.IncludeMissingValuesForExpression);
            CreateElement(document, variableNode, "Expression", variable.VariableExpression == null ? "" : variable.VariableExpression.Expression);
            CreateElement(document, variableNode, "UserDefinedFunctions", variable.VariableExpression == null ? "" : variable.VariableExpression.UserDefinedFunctions);

            // Pick list entries are attribute-only elements in this container, which exists even
            // when the list is empty.
            var pickListElementsNode = XmlUtils.CreateNewElement(document, variableNode, "PickListElements");

            foreach (VariablePickListElement pickListElement in variable.PickListElements)
            {
                var pickListElementNode = XmlUtils.CreateNewElement(document, pickListElementsNode, "PickListElement");

                SetAttribute(pickListElementNode, "DisplayOrder", pickListElement.DisplayOrder);
                SetAttribute(pickListElementNode, "DisplayName", pickListElement.DisplayName);
                SetAttribute(pickListElementNode, "DataEntryOverride", pickListElement.DataEntryOverride);
                // The double overload formats with the invariant culture, so decimal separators do
                // not follow the current culture. For example, 1.5 stays "1.5".
                SetAttribute(pickListElementNode, "VariablePickListElementValue", pickListElement.PickListElementValue);
                SetAttribute(pickListElementNode, "IsMissingValue", pickListElement.IsMissingValue);
            }

            var missingValuesNode = XmlUtils.CreateNewElement(document, variableNode, "MissingValues");

            // Each range keeps its begin and end as attributes, formatted by whichever
            // SetAttribute overload matches their type.
            foreach (VariableMissingValue missingValue in variable.MissingValues)
            {
                var missingValueNode = XmlUtils.CreateNewElement(document, missingValuesNode, "MissingValue");

                SetAttribute(missingValueNode, "DisplayOrder", missingValue.DisplayOrder);
                SetAttribute(missingValueNode, "DisplayName", missingValue.DisplayName);
                SetAttribute(missingValueNode, "MissingValueBegin", missingValue.MissingValueBegin);
                SetAttribute(missingValueNode, "MissingValueEnd", missingValue.MissingValueEnd);
            }
        }

        private static void SetAttribute(XmlElement node, string name, string value)
        {
            node.SetAttribute(name, value);
        }

        /// <summary>
        /// Integers use plain ToString under the current culture, unlike the double overload below.
        /// </summary>
        private static void SetAttribute(XmlElement node, string name, int value)
        {
            node.SetAttribute(name, value.ToString());
        }

        private static void SetAttribute(XmlElement node, string name, double value)
        {
            node.SetAttribute(name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Booleans are written as True or False, the .NET ToString form.
        /// </summary>
        private static void SetAttribute(XmlElement node, string name, bool value)
        {
            node.SetAttribute(name, value.ToString());
        }

        /// <summary>
        /// Every other CreateElement overload ends here once its value is text; the element is
        /// created under node through XmlUtils.
        /// </summary>
        private static void CreateElement(XmlDocument document, XmlElement node, string name, string value)
        {
            var element = XmlUtils.CreateNewElement(document, node, name);
            element.InnerText = value;
        }

        private static void CreateElement(XmlDocument document, XmlElement node, string name, bool value)
        {
            // As with attributes, a flag is written as True or False.
            CreateElement(document, node, name, value.ToString());
        }

        /// <summary>
        /// Null gives an empty element; otherwise the invariant culture is used, so 2.5 is written
        /// as 2.5 whatever the current culture.
        /// </summary>
        private static void CreateElement(XmlDocument document, XmlElement node, string name, double? value)
        {
            if (value == null)
            {
                CreateElement(document, node, name, "");
            }
            else
            {
                CreateElement(document, node, name, value.Value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Null gives an empty element, matching the double? overload; a value of 42 is written as
        /// 42.
        /// </summary>
        private static void CreateElement(XmlDocument document, XmlElement node, string name, int? value)
        {
            if (value == null)
            {
                CreateElement(document, node, name, "");
            }
            else
            {
                CreateElement(document, node, name, value.ToString());
            }
        }
    }
}
