/*
 * Rebuilds a VariableGroup from metadata in the element layout the exporter writes. The group is
 * created with the category from its ItemGroupDefExt and given its group-level settings first.
 * Then each ItemRef is resolved by OID to an ItemDef and an ItemDefExt under metaDataVersion, and
 * each becomes a variable with range checks, pick list, missing values and expression. Finally,
 * dependent-variable lists and consolidated/executable expressions on the group and on calculated
 * variables are cleared. Required attributes are read through .Value on nullable results, so a
 * missing one throws InvalidOperationException. An unsupported DataType throws
 * ApplicationException.
 */
using System;
using System.Xml;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Imports.Cdisc
{
    /// <summary>
    /// The ids and the versioning flag are set once and only used to construct the new
    /// VariableGroup.
    /// </summary>
    public class CdiscVariableGroupImporter : CdiscBase
    {
        /// <summary>
        /// Passed unchanged to the VariableGroup constructor, together with the customer id,
        /// project id and versioning flag.
        /// </summary>
        private readonly int _userId;
        private readonly int _customerId;
        private readonly int _projectId;
        private readonly bool _projectUsesVersioning;

        public CdiscVariableGroupImporter(XmlDocument document, int userId, int customerId, int projectId, bool projectUsesVersioning) : base(document)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
            _projectUsesVersioning = projectUsesVersioning;
        }

        /// <summary>
        /// CategoryId is required on itemGroupDefExt and is cast straight to VariableGroupCategory.
        /// The description read from metaDataVersion is later replaced, because
        /// PopulateVariableGroupExtensions assigns Description again from the ItemGroupDefExt
        /// attribute.
        /// </summary>
        public VariableGroup CreateVariableGroup(XmlElement metaDataVersion, XmlElement itemGroupDef, XmlElement itemGroupDefExt)
        {
            VariableGroupCategory category = (VariableGroupCategory) GetNodeAttributeNullableInt(itemGroupDefExt, "CategoryId").Value;
            VariableGroup variableGroup = new VariableGroup(_userId, _customerId, _projectId, _projectUsesVersioning, category);
            variableGroup.VariableGroupName = GetNodeAttributeString(itemGroupDef, "Name");
            variableGroup.Description = GetDescription(metaDataVersion);
            
            //Set the defaults before populating variables so that they take precedence over individual variable settings.
            PopulateVariableGroupExtensions(itemGroupDefExt, variableGroup);

            //Populate the Variables
            PopulateVariables(variableGroup, metaDataVersion, itemGroupDef);

            //'Consolidated'/'Executable'/'DependentVariables' fields are being diallowed so explicitly set those to null/default here.
            if (variableGroup.VariableGroupExpression != null)
            {
                // Runs after all variables exist, so every expression built during population is
                // cleared the same way before the group is returned.
                variableGroup.VariableGroupExpression.DependentVariables = null;
                variableGroup.NullOutConsolidatedAndExecutableExpressions();
            }
            foreach (Variable variable in variableGroup.Variables)
            {
                // PopulateVariableExtentions creates a VariableExpression whenever the type is
                // NUMERIC_CALCULATION. That is why VariableExpression is dereferenced here without
                // a null check.
                if (variable.VariableType == VariableType.NUMERIC_CALCULATION)
                {
                    variable.VariableExpression.DependentVariables = null;
                    variable.NullOutConsolidatedAndExecutableExpressions();
                }
            }

            return variableGroup;
        }

        /// <summary>
        /// Variables are created in ItemRef document order. The ItemOID text is inserted verbatim
        /// between single quotes in the XPath, and the lookups only search direct children of
        /// metaDataVersion.
        /// </summary>
        private void PopulateVariables(VariableGroup variableGroup, XmlElement metaDataVersion, XmlElement itemGroupDef)
        {
            XmlNodeList itemRefNodes = itemGroupDef.SelectNodes("ItemRef");
            foreach (XmlElement itemRefNode in itemRefNodes)
            {
                string itemDefXPath = string.Format("ItemDef[@OID='{0}']", GetNodeAttributeString(itemRefNode, "ItemOID"));
                string itemDefExtXPath = string.Format("{0}[@OID='{1}']", "ItemDefExt", GetNodeAttributeString(itemRefNode, "ItemOID"));
                XmlElement itemDef = (XmlElement) metaDataVersion.SelectSingleNode(itemDefXPath);
                XmlElement itemDefExt = (XmlElement) metaDataVersion.SelectSingleNode(itemDefExtXPath);

                // If no ItemDef matches the OID, itemDef is null and PopulateVariable fails on its
                // first SelectSingleNode call.
                PopulateVariable(variableGroup, metaDataVersion, itemRefNode, itemDef, itemDefExt);
            }
        }

        /// <summary>
        /// Reads the standard ItemDef fields, then range checks, then the code list, and applies
        /// the Ext settings last.
        /// </summary>
        private void PopulateVariable(VariableGroup variableGroup, XmlElement metaDataVersion, XmlElement itemRef, XmlElement itemDef, XmlElement itemDefExt)
        {
            Variable variable = variableGroup.CreateNewVariable();
            XmlElement descriptionElement = (XmlElement) itemDef.SelectSingleNode("Description");
            XmlElement questionElement = (XmlElement) itemDef.SelectSingleNode("Question");

            // OrderNumber is required; Value throws InvalidOperationException when it is absent.
            variable.DisplayOrder = GetNodeAttributeNullableShort(itemRef, "OrderNumber").Value;
            variable.VariableName = GetNodeAttributeString(itemDef, "Name");
            variable.Description = GetNodeTextString(descriptionElement, "TranslatedText");
            variable.DataEntryPrompt = GetNodeTextString(questionElement, "TranslatedText");
            variable.DataExportName = GetNodeAttributeString(itemDef, "SASFieldName");
            // Throws for a missing or unsupported DataType before anything else on the variable
            // depends on the type.
            variable.VariableType = GetVariableType(itemDef);
            // SignificantDigits and Length are optional; a missing attribute leaves DecimalPoints
            // or FieldSize null.
            variable.DecimalPoints = GetNodeAttributeNullableShort(itemDef, "SignificantDigits");
            variable.FieldSize = GetNodeAttributeNullableInt(itemDef, "Length");

            // Only the first RangeCheck with each comparator is used. A missing check leaves that
            // bound unset.
            XmlElement minConstraint = (XmlElement)itemDef.SelectSingleNode("RangeCheck[@Comparator='GE']");
            if (minConstraint != null)
            {
                variable.MinValue = GetNodeTextString(minConstraint, "CheckValue");
            }

            XmlElement maxConstraint = (XmlElement)itemDef.SelectSingleNode("RangeCheck[@Comparator='LE']");
            if (maxConstraint != null)
            {
                variable.MaxValue = GetNodeTextString(maxConstraint, "CheckValue");
            }

            // The code list OID comes from the CodeListRef. The referenced CodeList must exist
            // under metaDataVersion, or codeList is null and SelectNodes throws.
            XmlElement codeListRef = (XmlElement) itemDef.SelectSingleNode("CodeListRef");
            //build pick list and missing values
            if (codeListRef != null)
            {
                string codeListXPath = string.Format("CodeList[@OID='{0}']", GetNodeAttributeString(codeListRef, "CodeListOID"));
                XmlElement codeList = (XmlElement) metaDataVersion.SelectSingleNode(codeListXPath);
                XmlNodeList codeListItems = codeList.SelectNodes("CodeListItem");
                foreach (XmlElement codeListItem in codeListItems)
                {
                    string displayName = GetNodeTextString(codeListItem.SelectSingleNode("Decode"), "TranslatedText");
                    string pickListElementValueText = GetNodeAttributeString(codeListItem, "CodedValue");
                    // Double.Parse uses the current culture and throws FormatException on text it
                    // cannot parse.
                    double pickListElementValue = Double.Parse(pickListElementValueText);
                    VariablePickListElement pickListElement = (VariablePickListElement) variable.CreateNewPickListElement(pickListElementValue, displayName);
                    // A missing Rank defaults to 1.
                    pickListElement.DisplayOrder = (short)GetNodeAttributeNullableShort(codeListItem, "Rank", (short)1).Value;

                    // Matches the Ext item on the raw CodedValue text, not the parsed number. For
                    // example, CodedValue "2" only finds an Ext CodeListItem whose CodedValue is
                    // exactly "2", not "2.0".
                    string extXPath = string.Format("{0}[@OID='{1}']/{2}[@CodedValue='{3}']",
                                                    "CodeListExt", GetNodeAttributeString(codeListRef, "CodeListOID"), "CodeListItem", pickListElementValueText);
                    XmlElement codeListItemExt = (XmlElement) metaDataVersion.SelectSingleNode(extXPath);
                    pickListElement.DataEntryOverride = GetNodeTextString(codeListItemExt, "DataEntryOverride");
                    pickListElement.IsMissingValue = GetNodeAttributeBoolean(codeListItemExt, "IsMissingValue", false);
                }
                //force to look like DDL for now
                variable.VariableType = VariableType.DROP_DOWN_LIST;
            }

            PopulateVariableExtentions(variableGroup, variable, metaDataVersion, itemDef, itemDefExt);
        }

        /// <summary>
        /// VariableTypeId and RequiredTypeId overwrite the current values only when the attributes
        /// are present. Absent booleans take the defaults given here.
        /// </summary>
        private void PopulateVariableExtentions(VariableGroup variableGroup, Variable variable, XmlElement metaDataVersion, XmlElement itemDef, XmlElement itemDefExt)
        {
            int? variableTypeId = GetNodeAttributeNullableInt(itemDefExt, "VariableTypeId");
            if (variableTypeId.HasValue)
            {
                variable.VariableTypeId = variableTypeId.Value;
            }
            int? requiredTypeId = GetNodeAttributeNullableInt(itemDefExt, "RequiredTypeId");
            if (requiredTypeId.HasValue)
            {
                variable.RequiredTypeId = requiredTypeId.Value;
            }
            variable.AnswerControlSuffix = GetNodeAttributeString(itemDefExt, "AnswerControlSuffix");
            variable.DefaultValue = GetNodeAttributeString(itemDefExt, "DefaultValue");
            variable.IsActive = GetNodeAttributeBoolean(itemDefExt, "IsActive", true);
            variable.IsExportable = GetNodeAttributeBoolean(itemDefExt, "IsExportable", true);
            variable.IsDeathDate = GetNodeAttributeBoolean(itemDefExt, "IsDeathDate", false);
            variable.IsDiscontinuationDate = GetNodeAttributeBoolean(itemDefExt, "IsDiscontinuationDate", false);
            variable.IncludeMissingValuesForExpression = GetNodeAttributeBoolean(itemDefExt, "IncludeMissingValuesForExpression", false);
            variable.AllowDoubleDataEntry = GetNodeAttributeBoolean(itemDefExt, "AllowDoubleDataEntry", false);
            variable.OwnedBy = GetNodeAttributeString(itemDefExt, "OwnedBy");
            // PublicId is read as a nullable int and widened to long?.
            variable.PublicId = (long?)GetNodeAttributeNullableInt(itemDefExt, "PublicId");
            variable.Version = GetNodeAttributeNullableDouble(itemDefExt, "Version");
            variable.AnswerWidth = GetNodeAttributeNullableInt(itemDefExt, "AnswerWidth");
            variable.CssClass = GetNodeAttributeString(itemDefExt, "CssClass");
            variable.IndentLevel = GetNodeAttributeNullableInt(itemDefExt, "IndentLevel");
            variable.NotNumbered = GetNodeAttributeBoolean(itemDefExt, "NotNumbered", false);
            variable.NumberOfTextLines = GetNodeAttributeNullableInt(itemDefExt, "NumberOfTextLines");
            variable.PromptWidth = GetNodeAttributeNullableInt(itemDefExt, "PromptWidth");
            variable.LeftColumnWidth = GetNodeAttributeNullableInt(itemDefExt, "LeftColumnWidth");
            variable.RightColumnWidth = GetNodeAttributeNullableInt(itemDefExt, "RightColumnWidth");
            variable.LayoutTemplateId = GetNodeTextInt(itemDefExt, "LayoutTemplateId");
            variable.LayoutTemplate = GetNodeTextString(itemDefExt, "LayoutTemplate");

            //Missing Values
            int itemId = GetIdFromOID(GetNodeAttributeString(itemDef, "OID"));
            string codeListXPath = string.Format("{0}[@OID='{1}']", "CodeListExt", GetOID(CdiscOIDType.CodeList, itemId));
            XmlElement codeList = (XmlElement) metaDataVersion.SelectSingleNode(codeListXPath);

            if (codeList != null)
            {
                // Selects only MissingItem children whose OID equals their CodeListExt's OID,
                // which is how the exporter writes them.
                string missingItemXPath = string.Format("{0}[@OID='{1}']", "MissingItem", GetNodeAttributeString(codeList, "OID"));
                XmlNodeList missingValueNodes = codeList.SelectNodes(missingItemXPath);
                foreach (XmlElement missingValueNode in missingValueNodes)
                {
                    // MissingValueBegin and MissingValueEnd are both required; a missing one
                    // throws InvalidOperationException.
                    double begin = GetNodeAttributeNullableDouble(missingValueNode, "MissingValueBegin").Value;
                    double end = GetNodeAttributeNullableDouble(missingValueNode, "MissingValueEnd").Value;
                    string displayName = GetNodeAttributeString(missingValueNode, "DisplayName");
                    variable.CreateNewMissingValue(begin, end, displayName);
                }
            }

            //Expression
            if (variable.VariableType == VariableType.NUMERIC_CALCULATION)
            {
                string expression = GetNodeTextString(itemDefExt, "Expression");
                string userDefinedFunctions = GetNodeTextString(itemDefExt, "UserDefinedFunctions");
                variable.VariableExpression = new VariableExpression(variableGroup.VariableAliasProvider, variable.DataExportName, expression, userDefinedFunctions);
            }
        }

        /// <summary>
        /// Maps an ODM DataType to a VariableType; for example, "float" gives NUMERIC and "boolean"
        /// gives CHECKBOX. The listed unsupported types break out of the switch, and unlisted or
        /// missing values match no case. Either way they reach the throw, so "time" or a missing
        /// DataType raises ApplicationException.
        /// </summary>
        private static VariableType GetVariableType(XmlElement itemDef)
        {
            string type = GetNodeAttributeString(itemDef, "DataType");
            if (type != null)
            {
                switch (type)
                {
                    case "string":
                    case "text":
                        return VariableType.TEXT;
                    case "integer":
                    case "float":
                    case "double":
                        return VariableType.NUMERIC;
                    case "date":
                        return VariableType.DATE;
                    case "hexBinary":
                        return VariableType.DOCUMENT;
                    case "time":
                    case "datetime":
                    case "base64Binary":
                    case "hexFloat":
                    case "base64Float":
                    case "partialDate":
                    case "partialTime":
                    case "partialDatetime":
                    case "durationDatetime":
                    case "intervalDatetime":
                    case "incompleteDatetime":
                    case "URI":
                        break;
                    case "boolean":
                        return VariableType.CHECKBOX;
                }
            }

            throw new ApplicationException("Unsupported data type: " + type);
        }

        /// <summary>
        /// Group settings are applied before any variable is added. DisplayOrder,
        /// DefaultAnswerWidth and DefaultPromptWidth are required, while the left and right column
        /// widths stay nullable.
        /// </summary>
        private static void PopulateVariableGroupExtensions(XmlElement itemGroupDefExt, VariableGroup variableGroup)
        {
            variableGroup.Description = GetNodeAttributeString(itemGroupDefExt, "Description");
            variableGroup.DisplayOrder = GetNodeAttributeNullableInt(itemGroupDefExt, "DisplayOrder").Value;
            variableGroup.IsNameDisplayed = GetNodeAttributeBoolean(itemGroupDefExt, "IsNameDisplayed", true);
            variableGroup.HasPageBreakBefore = GetNodeAttributeBoolean(itemGroupDefExt, "HasPageBreakBefore", false);
            variableGroup.AllowDoubleDataEntry = GetNodeAttributeBoolean(itemGroupDefExt, "AllowDoubleDataEntry", false);
            variableGroup.AllowOtherProjectsToCopy = GetNodeAttributeBoolean(itemGroupDefExt, "AllowOtherProjectsToCopy", false);
            variableGroup.AllowSubjectsToEnterData = GetNodeAttributeBoolean(itemGroupDefExt, "AllowSubjectsToEnterData", false);
            variableGroup.IsActive = GetNodeAttributeBoolean(itemGroupDefExt, "IsActive", true);
            variableGroup.IsElectronicSignatureRequired = GetNodeAttributeBoolean(itemGroupDefExt, "IsElectronicSignatureRequired", false);
            variableGroup.IsPublished = GetNodeAttributeBoolean(itemGroupDefExt, "IsPublished", true);
            variableGroup.CssClass = GetNodeAttributeString(itemGroupDefExt, "CssClass");
            variableGroup.DefaultAnswerWidth = GetNodeAttributeNullableInt(itemGroupDefExt, "DefaultAnswerWidth").Value;
            variableGroup.DefaultPromptWidth = GetNodeAttributeNullableInt(itemGroupDefExt, "DefaultPromptWidth").Value;
            variableGroup.DefaultLeftColumnWidth = GetNodeAttributeNullableInt(itemGroupDefExt, "DefaultLeftColumnWidth");
            variableGroup.DefaultRightColumnWidth = GetNodeAttributeNullableInt(itemGroupDefExt, "DefaultRightColumnWidth");
            variableGroup.DisplayRequiredFieldIndicators = GetNodeAttributeBoolean(itemGroupDefExt, "DisplayRequiredFieldIndicators", true);
            variableGroup.DisplayVariableNumbers = GetNodeAttributeBoolean(itemGroupDefExt, "DisplayVariableNumbers", false);

            string expression = GetNodeTextString(itemGroupDefExt, "Expression");
            // A group expression is built only from non-empty text. An exported group without an
            // expression has an empty Expression element, so it comes back with
            // VariableGroupExpression unset.
            if (!StringUtils.IsEmpty(expression))
            {
                string userDefinedFunctions = GetNodeTextString(itemGroupDefExt, "UserDefinedFunctions");
                variableGroup.VariableGroupExpression = new VariableExpression(variableGroup.VariableAliasProvider, null, expression, userDefinedFunctions);
            }

            variableGroup.Layout = GetNodeTextString(itemGroupDefExt, "Layout");
            variableGroup.LayoutTemplateId = GetNodeTextInt(itemGroupDefExt, "LayoutTemplateId");
            variableGroup.LayoutTemplate = GetNodeTextString(itemGroupDefExt, "LayoutTemplate");
            variableGroup.LayoutTemplateHeader = GetNodeTextString(itemGroupDefExt, "LayoutTemplateHeader");
            variableGroup.LayoutTemplateFooter = GetNodeTextString(itemGroupDefExt, "LayoutTemplateFooter");
            variableGroup.LayoutTemplateOverrideHeader = GetNodeTextString(itemGroupDefExt, "LayoutTemplateOverrideHeader");
            variableGroup.LayoutTemplateOverrideFooter = GetNodeTextString(itemGroupDefExt, "LayoutTemplateOverrideFooter");
        }
    }
}
