using CymeVik.Business.DataResults;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.ImportExportVersioning;
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Builds a new, unsaved VariableGroup for the given project and category from exported XML; a
    /// shape or parse error surfaces as an exception from here.
    /// </summary>
    public class VariableGroupImporter
    {
        private readonly int _customerId;
        private readonly bool _isDiscontinuationDateSet;
        private readonly bool _isDeathDateSet;
        private readonly int? _projectId;
        private readonly bool _projectUsesVersioning;
        private readonly int _userId;
        private readonly VariableGroupCategory _variableGroupCategory;

        public VariableGroupImporter(int userId, int customerId, int? projectId, VariableGroupCategory category, bool projectUsesVersioning, bool isDiscontinuationDateSet, bool isDeathDateSet)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
            _projectUsesVersioning = projectUsesVersioning;
            _variableGroupCategory = category;
            _isDiscontinuationDateSet = isDiscontinuationDateSet;
            _isDeathDateSet = isDeathDateSet;
        }

        /// <summary>
        /// Imports with no prefix, so the group expression's alias prefix is null.
        /// </summary>
        public VariableGroup CreateNewVariableGroup(string xml)
        {
            var variableGroup = CreateNewVariableGroupWithPrefix(xml, null);
            return variableGroup;
        }

        /// <summary>
        /// Order matters: load and check the root, upgrade older formats to the current one, then
        /// read the fields as they appear in the current format.
        /// </summary>
        private VariableGroup CreateNewVariableGroupWithPrefix(string xml, string uniquePrefix)
        {
            var document = LoadAndVerifyXmlFile(xml);

            VariableGroupUpgrader.UpgradeToCurrentVersion(document);

            var variableGroup = new VariableGroup(_userId, _customerId, _projectId, _projectUsesVersioning, _variableGroupCategory);
            var variableGroupNode = document.SelectSingleNode("VariableGroup");

            variableGroup.VariableGroupName = GetNodeTextString(variableGroupNode, "VariableGroupName");
            variableGroup.CssClass = GetNodeTextString(variableGroupNode, "CssClass");
            // Required integers: a missing or empty element makes Int32.Parse throw, which aborts
            // the import.
            variableGroup.DefaultPromptWidth = GetNodeTextInt(variableGroupNode, "DefaultPromptWidth");
            variableGroup.DefaultAnswerWidth = GetNodeTextInt(variableGroupNode, "DefaultAnswerWidth");
            variableGroup.DefaultLeftColumnWidth = GetNodeTextNullableInt(variableGroupNode, "DefaultLeftColumnWidth");
            variableGroup.DefaultRightColumnWidth = GetNodeTextNullableInt(variableGroupNode, "DefaultRightColumnWidth");
            variableGroup.DisplayRequiredFieldIndicators = GetNodeTextBoolean(variableGroupNode, "DisplayRequiredFieldIndicators", true);
            variableGroup.Description = GetNodeTextString(variableGroupNode, "Description");
            variableGroup.DisplayOrder = GetNodeTextInt(variableGroupNode, "DisplayOrder");
            variableGroup.DisplayVariableNumbers = GetNodeTextBoolean(variableGroupNode, "DisplayVariableNumbers", false);
            variableGroup.IsNameDisplayed = GetNodeTextBoolean(variableGroupNode, "IsNameDisplayed", true);
            variableGroup.HasPageBreakBefore = GetNodeTextBoolean(variableGroupNode, "HasPageBreakBefore", false);
            // These flags are always reset to false on import, whatever the file says.
            variableGroup.AllowDoubleDataEntry = false;
            variableGroup.AllowOtherProjectsToCopy = false;
            variableGroup.IsActive = GetNodeTextBoolean(variableGroupNode, "IsActive", true);
            variableGroup.IsElectronicSignatureRequired = false;

            var expression = GetNodeTextString(variableGroupNode, "Expression");
            // An empty Expression means no expression is attached, and UserDefinedFunctions is
            // then ignored.
            if (!StringUtils.IsEmpty(expression))
            {
                var userDefinedFunctions = GetNodeTextString(variableGroupNode, "UserDefinedFunctions");
                variableGroup.VariableGroupExpression = new VariableExpression(variableGroup.VariableAliasProvider, uniquePrefix, expression, userDefinedFunctions);
            }

            variableGroup.Layout = GetNodeTextString(variableGroupNode, "Layout");
            // LayoutTemplateId is read as required even though the exporter writes an empty
            // element for null, so a file with a null template id fails to import.
            variableGroup.LayoutTemplateId = GetNodeTextInt(variableGroupNode, "LayoutTemplateId");
            variableGroup.LayoutTemplate = GetNodeTextString(variableGroupNode, "LayoutTemplate");
            variableGroup.LayoutTemplateHeader = GetNodeTextString(variableGroupNode, "LayoutTemplateHeader");
            variableGroup.LayoutTemplateFooter = GetNodeTextString(variableGroupNode, "LayoutTemplateFooter");
            variableGroup.LayoutTemplateOverrideHeader = GetNodeTextString(variableGroupNode, "LayoutTemplateOverrideHeader");
            variableGroup.LayoutTemplateOverrideFooter = GetNodeTextString(variableGroupNode, "LayoutTemplateOverrideFooter");

            // Throws if the Variables element is missing; every exported file contains one.
            var variableNodes = variableGroupNode.SelectSingleNode("Variables").SelectNodes("Variable");
            CreateVariables(variableGroup, variableNodes);

            // Dependent variables and compiled forms are cleared after all variables exist, so
            // they are worked out again against the new group rather than carried over from the
            // file.
            if (variableGroup.VariableGroupExpression != null)
            {
                variableGroup.VariableGroupExpression.DependentVariables = null;
                variableGroup.NullOutConsolidatedAndExecutableExpressions();
            }

            foreach (Variable variable in variableGroup.Variables)
            {
                // Every numeric-calculation variable is assumed to have an expression here; one
                // without an Expression element would cause a null dereference.
                if (variable.VariableType == VariableType.NUMERIC_CALCULATION)
                {
                    variable.VariableExpression.DependentVariables = null;
                    variable.NullOutConsolidatedAndExecutableExpressions();
                }
            }

            return variableGroup;
        }

        /// <summary>
        /// Variables whose export name clashes with one already in the group are renamed only after
        /// all are created, so the name checks see every imported variable.
        /// </summary>
        private void CreateVariables(VariableGroup variableGroup, XmlNodeList nodes)
        {
            var modifiedList = new ArrayList();

            foreach (XmlNode node in nodes)
            {
                var variable = variableGroup.CreateNewVariable();
                var dataExportName = GetNodeTextString(node, "DataExportName");

                // A non-null result means the name clashes, so the variable is queued for
                // renaming.
                if (variableGroup.IsDataExportNameUnique(dataExportName) != null)
                {
                    modifiedList.Add(variable);
                }

                variable.DataExportName = dataExportName;
                variable.VariableName = GetNodeTextString(node, "VariableName");
                variable.AnswerControlSuffix = GetNodeTextString(node, "AnswerControlSuffix");
                variable.AnswerWidth = GetNodeTextNullableInt(node, "AnswerWidth");
                variable.CssClass = GetNodeTextString(node, "CssClass");
                variable.Description = GetNodeTextString(node, "Description");
                variable.DataEntryPrompt = GetNodeTextString(node, "DataEntryPrompt");
                variable.DisplayOrder = GetNodeTextInt(node, "DisplayOrder");
                variable.IndentLevel = GetNodeTextNullableInt(node, "IndentLevel");
                // VariableTypeId and RequiredTypeId are required; an empty element makes .Value
                // throw.
                variable.VariableTypeId = GetNodeTextNullableInt(node, "VariableTypeId").Value;
                variable.FieldSize = GetNodeTextNullableInt(node, "FieldSize");
                variable.DefaultValue = GetNodeTextString(node, "DefaultValue");
                variable.AnswerControlSuffix = GetNodeTextString(node, "AnswerControlSuffix");
                variable.MinValue = GetNodeTextString(node, "MinValue");
                variable.MaxValue = GetNodeTextString(node, "MaxValue");
                variable.NotNumbered = GetNodeTextBoolean(node, "NotNumbered", false);
                variable.NumberOfTextLines = GetNodeTextNullableInt(node, "NumberOfTextLines");
                variable.PromptWidth = GetNodeTextNullableInt(node, "PromptWidth");
                variable.LeftColumnWidth = GetNodeTextNullableInt(node, "LeftColumnWidth");
                variable.RightColumnWidth = GetNodeTextNullableInt(node, "RightColumnWidth");
                variable.RequiredTypeId = GetNodeTextNullableInt(node, "RequiredTypeId").Value;
                variable.IsActive = GetNodeTextBoolean(node, "IsActive", true);
                variable.IsExportable = GetNodeTextBoolean(node, "IsExportable", false);

                // The death-date flag is kept only for date variables in subject groups, and only
                // when the project has no death date yet, so at most one source can claim it.
                if (!_isDeathDateSet && _variableGroupCategory == VariableGroupCategory.Subject && variable.VariableType == VariableType.DATE)
                {
                    variable.IsDeathDate = GetNodeTextBoolean(node, "IsDeathDate", false);
                }

                // The same rule as the death date, for visit groups and discontinuation dates.
                if (!_isDiscontinuationDateSet && _variableGroupCategory == VariableGroupCategory.Visit && variable.VariableType == VariableType.DATE)
                {
                    variable.IsDiscontinuationDate = GetNodeTextBoolean(node, "IsDiscontinuationDate", false);
                }

                variable.DisplayRequiredFieldIndicator = GetNodeTextBoolean(node, "DisplayRequiredFieldIndicator", true);
                variable.AllowDoubleDataEntry = GetNodeTextBoolean(node, "AllowDoubleDataEntry", false);
                variable.OwnedBy = GetNodeTextString(node, "OwnedBy");
                variable.Version = GetNodeTextNullableDouble(node, "Version");
                variable.PublicId = GetNodeTextNullableLong(node, "PublicId");
                variable.LayoutTemplateId = GetNodeTextInt(node, "LayoutTemplateId");
                variable.LayoutTemplate = GetNodeTextString(node, "LayoutTemplate");
                variable.IncludeMissingValuesForExpression = GetNodeTextBoolean(node, "IncludeMissingValuesForExpression", false);

                var expression = GetNodeTextString(node, "Expression");
                var userDefinedFunctions = GetNodeTextString(node, "UserDefinedFunctions");

                if (!StringUtils.IsEmpty(expression))
                {
                    // The variable's expression is tied to its export name as read from the file,
                    // before any later rename for uniqueness.
                    variable.VariableExpression = new VariableExpression(variableGroup.VariableAliasProvider, variable.DataExportName, expression, userDefinedFunctions);
                }

                // Throws if either child container is missing; the exporter always writes both.
                var pickListNodes = node.SelectSingleNode("PickListElements").SelectNodes("PickListElement");
                CreatePickListElements(variable, pickListNodes);

                var missingValueNodes = node.SelectSingleNode("MissingValues").SelectNodes("MissingValue");
                CreateMissingValues(variable, missingValueNodes);

            }

            foreach (Variable variable in modifiedList)
            {
                // Renames a clashing variable to the group's copy name, derived from its imported
                // name.
                variable.DataExportName = variableGroup.GetVariableExportNameForCopy(variable.DataExportName);
            }
        }

        private static void CreatePickListElements(Variable variable, XmlNodeList nodes)
        {
            foreach (XmlElement node in nodes)
            {
                var variablePickListElementValue = GetNodeAttributeNullableDouble(node, "VariablePickListElementValue");
                // DisplayOrder and IsMissingValue are required: an empty DisplayOrder fails on
                // .Value and an empty IsMissingValue fails bool.Parse; the value attribute may be
                // empty and becomes null.
                var displayOrder = GetNodeAttributeNullableInt(node, "DisplayOrder").Value;
                var displayName = GetNodeAttributeString(node, "DisplayName");
                var dataEntryOverride = GetNodeAttributeString(node, "DataEntryOverride");
                var isMissingValue = GetNodeAttributeBoolean(node, "IsMissingValue");

                var element = (VariablePickListElement)variable.CreateNewPickListElement(variablePickListElementValue, displayName);
                element.DisplayOrder = displayOrder;
                element.DataEntryOverride = dataEntryOverride;
                element.IsMissingValue = isMissingValue;
            }
        }

        private static void CreateMissingValues(Variable variable, XmlNodeList nodes)
        {
            foreach (XmlElement node in nodes)
            {
                var displayOrder = GetNodeAttributeNullableInt(node, "DisplayOrder").Value;
                var missingValueBegin = GetNodeAttributeNullableDouble(node, "MissingValueBegin");
                var missingValueEnd = GetNodeAttributeNullableDouble(node, "MissingValueEnd");
                var displayName = GetNodeAttributeString(node, "DisplayName");

                // Both ends of a missing-value range must be present; an empty attribute throws on
                // .Value.
                var element = variable.CreateNewMissingValue(missingValueBegin.Value, missingValueEnd.Value, displayName);
                element.DisplayOrder = displayOrder;
            }
        }

        private static string GetNodeAttributeString(XmlElement variableGroupNode, string name)
        {
            var value = variableGroupNode.GetAttribute(name);
            return value;
        }

        private static bool GetNodeAttributeBoolean(XmlElement variableGroupNode, string name)
        {
            var value = bool.Parse(GetNodeAttributeString(variableGroupNode, name));
            return value;
        }

        private static int? GetNodeAttributeNullableInt(XmlElement variableGroupNode, string name)
        {
            var value = GetNodeAttributeString(variableGroupNode, name);
            if (StringUtils.IsEmpty(value))
            {
                return null;
            }
            return Int32.Parse(value);
        }

        private static double? GetNodeAttributeNullableDouble(XmlElement variableGroupNode, string name)
        {
            var value = GetNodeAttributeString(variableGroupNode, name);
            if (StringUtils.IsEmpty(value))
            {
                return null;
            }
            return Double.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A missing element reads as empty text, so later fields fall back to their defaults, or
        /// fail when they are required.
        /// </summary>
        private static string GetNodeTextString(XmlNode variableGroupNode, string name)
        {
            var node = variableGroupNode.SelectSingleNode(name);
            if (node == null)
            {
                return "";
            }
            var value = node.InnerText;
            return value;
        }

        /// <summary>
        /// Empty text gives the default, but any other text must be "true" or "false" in any case,
        /// or parsing throws.
        /// </summary>
        private static bool GetNodeTextBoolean(XmlNode variableGroupNode, string name, bool defaultValue)
        {
            var value = GetNodeTextString(variableGroupNode, name);
            if (StringUtils.IsEmpty(value))
            {
                return defaultValue;
            }
            return Boolean.Parse(value);
        }

        private static int GetNodeTextInt(XmlNode variableGroupNode, string name)
        {
            var value = GetNodeTextString(variableGroupNode, name);
            return Int32.Parse(value);
        }

        private static int? GetNodeTextNullableInt(XmlNode variableGroupNode, string name)
        {
            var value = GetNodeTextString(variableGroupNode, name);
            if (StringUtils.IsEmpty(value))
            {
                return null;
            }
            return Int32.Parse(value);
        }

        private static long? GetNodeTextNullableLong(XmlNode variableGroupNode, string name)
        {
            var value = GetNodeTextString(variableGroupNode, name);
            if (StringUtils.IsEmpty(value))
            {
                return null;
            }
            return long.Parse(value);
        }

        private static double? GetNodeTextNullableDouble(XmlNode variableGroupNode, string name)
        {
            var value = GetNodeTextString(variableGroupNode, name);
            if (StringUtils.IsEmpty(value))
            {
                return null;
            }
            return double.Parse(value, CultureInfo.InvariantCulture);
        }

        private static XmlDocument LoadAndVerifyXmlFile(string xml)
        {
            var document = new XmlDocument();
            // A null resolver keeps a DTD or external entity in the file from loading outside
            // resources.
            document.XmlResolver = null;

            try
            {
                document.LoadXml(xml);
            }
            catch (Exception e)
            {
                var vm = new ValidationMessage("ImportFileNotXml", new object[] { "" });
                throw new CymeVikException("The file you selected is not in a valid XML format.", e, vm);
            }

            // Checks the last top-level node, the document element when nothing follows it, so a
            // set file or project file is rejected here.
            var variableGroup = document.LastChild;
            if (variableGroup == null || variableGroup.Name != "VariableGroup")
            {
                var vm = new ValidationMessage("ImportFileNotAVariableGroup", new object[] { "" });
                throw new CymeVikException("The file you selected is not a valid Variable Group Import file. Perhaps you are trying to import a Project as Variable Group.", vm);
            }

            return document;
        }
    }
}
