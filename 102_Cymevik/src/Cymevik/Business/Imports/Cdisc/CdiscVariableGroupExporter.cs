/*
 * Writes one variable group into a CDISC-style metadata tree under a given MetaDataVersion
 * element: a FormDef and an ItemGroupDef for the group, then an ItemDef and an ItemRef for each
 * variable, with a CodeList where needed. Every standard element has an "Ext" element alongside it
 * that carries the application's own settings. Records are linked only by OIDs from GetOID, built
 * from an OID type and a database id. Because of that, the FormDef's ItemGroupRef, the
 * ItemGroupDef and its Ext all share one group OID, and an ItemDef, its Ext and its CodeList share
 * the variable's id. The matching importer relies on exactly these OIDs and element names to find
 * the pieces again.
 */
using System;
using System.Xml;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Imports.Cdisc
{
    /// <summary>
    /// Has no state of its own: element and attribute creation and OID building come from
    /// CdiscBase, which works on the document passed to the constructor.
    /// </summary>
    public class CdiscVariableGroupExporter : CdiscBase
    {
        /// <summary>
        /// The document is kept by the base class, and all elements below are created through it.
        /// </summary>
        public CdiscVariableGroupExporter(XmlDocument document) : base(document)
        {
        }

        /// <summary>
        /// Writes the form first and then the item group. Both derive their item group OID from the
        /// same VariableGroupId, so the form's ItemGroupRef resolves to the ItemGroupDef written by
        /// the second call.
        /// </summary>
        public void CreateDefinitionRecords(VariableGroup variableGroup, XmlElement metaDataVersion)
        {
            CreateFormDef(variableGroup, metaDataVersion);
            CreateItemGroupDef(variableGroup, metaDataVersion);
        }

        /// <summary>
        /// Maps the group to a non-repeating form that references exactly one item group, the
        /// group's own, and marks that reference as mandatory.
        /// </summary>
        private void CreateFormDef(VariableGroup variableGroup, XmlElement metaDataVersion)
        {
            XmlElement formDefElement = CreateElement(metaDataVersion, "FormDef");
            SetAttribute(formDefElement, "OID", GetOID(CdiscOIDType.Form, variableGroup.VariableGroupId));
            SetAttribute(formDefElement, "Name", variableGroup.VariableGroupName);
            SetAttribute(formDefElement, "Repeating", "No");
            CreateDescription(formDefElement, variableGroup.Description);

            XmlElement itemGroupRefElement = CreateElement(formDefElement, "ItemGroupRef");
            // Built with the same type and id as the ItemGroupDef OID, which is what ties the form
            // to its item group.
            SetAttribute(itemGroupRefElement, "ItemGroupOID", GetOID(CdiscOIDType.ItemGroup, variableGroup.VariableGroupId));
            SetAttribute(itemGroupRefElement, "Mandatory", "Yes");
        }

        /// <summary>
        /// Item definitions are written directly under metaDataVersion, not inside the
        /// ItemGroupDef. The group element only lists ItemRefs that point at them by OID.
        /// </summary>
        private void CreateItemGroupDef(VariableGroup variableGroup, XmlElement metaDataVersion)
        {
            XmlElement itemGroupDefElement = CreateElement(metaDataVersion, "ItemGroupDef");
            SetAttribute(itemGroupDefElement, "OID", GetOID(CdiscOIDType.ItemGroup, variableGroup.VariableGroupId));
            SetAttribute(itemGroupDefElement, "Name", variableGroup.VariableGroupName);
            SetAttribute(itemGroupDefElement, "Repeating", "No");

            // Sits beside the ItemGroupDef under metaDataVersion and shares its OID, so a reader
            // can pair the two by OID.
            CreateItemGroupDefExt(variableGroup, metaDataVersion);

            // Each variable yields one ItemDef (with its Ext and any code list) and one ItemRef.
            // An empty Variables collection gives an ItemGroupDef with no ItemRef children.
            foreach (Variable variable in variableGroup.Variables)
            {
                CreateItemDef(variable, metaDataVersion);
                CreateItemRef(variable, itemGroupDefElement);
            }
        }

        /// <summary>
        /// Scalar group settings are written as attributes. Expression and layout texts are written
        /// as child elements with text content.
        /// </summary>
        private void CreateItemGroupDefExt(VariableGroup variableGroup, XmlElement metaDataVersion)
        {
            XmlElement itemGroupDefExtElement = CreateElement(metaDataVersion, "ItemGroupDefExt");
            SetAttribute(itemGroupDefExtElement, "OID", GetOID(CdiscOIDType.ItemGroup, variableGroup.VariableGroupId));
            SetAttribute(itemGroupDefExtElement, "CategoryId", variableGroup.CategoryId);
            SetAttribute(itemGroupDefExtElement, "DisplayOrder", variableGroup.DisplayOrder);
            SetAttribute(itemGroupDefExtElement, "IsNameDisplayed", variableGroup.IsNameDisplayed);
            SetAttribute(itemGroupDefExtElement, "HasPageBreakBefore", variableGroup.HasPageBreakBefore);
            SetAttribute(itemGroupDefExtElement, "AllowDoubleDataEntry", variableGroup.AllowDoubleDataEntry);
            SetAttribute(itemGroupDefExtElement, "AllowOtherProjectsToCopy", variableGroup.AllowOtherProjectsToCopy);
            SetAttribute(itemGroupDefExtElement, "AllowSubjectsToEnterData", variableGroup.AllowSubjectsToEnterData);
            SetAttribute(itemGroupDefExtElement, "IsActive", variableGroup.IsActive);
            SetAttribute(itemGroupDefExtElement, "IsElectronicSignatureRequired", variableGroup.IsElectronicSignatureRequired);
            SetAttribute(itemGroupDefExtElement, "IsPublished", variableGroup.IsPublished);
            SetAttribute(itemGroupDefExtElement, "CssClass", variableGroup.CssClass);
            SetAttribute(itemGroupDefExtElement, "DefaultAnswerWidth", variableGroup.DefaultAnswerWidth);
            SetAttribute(itemGroupDefExtElement, "DefaultPromptWidth", variableGroup.DefaultPromptWidth);
            SetAttribute(itemGroupDefExtElement, "DefaultLeftColumnWidth", variableGroup.DefaultLeftColumnWidth);
            SetAttribute(itemGroupDefExtElement, "DefaultRightColumnWidth", variableGroup.DefaultRightColumnWidth);
            SetAttribute(itemGroupDefExtElement, "DisplayRequiredFieldIndicators", variableGroup.DisplayRequiredFieldIndicators);
            SetAttribute(itemGroupDefExtElement, "DisplayVariableNumbers", variableGroup.DisplayVariableNumbers);

            //Group level Expression
            VariableExpression variableGroupExpression = variableGroup.VariableGroupExpression;
            // Without a group expression, both elements are still written with empty text. The
            // importer builds a group expression only when the Expression text is non-empty, so
            // such a group comes back with none.
            CreateElement(itemGroupDefExtElement, "Expression", variableGroupExpression == null ? "" : variableGroupExpression.Expression);
            CreateElement(itemGroupDefExtElement, "UserDefinedFunctions", variableGroupExpression == null ? "" : variableGroupExpression.UserDefinedFunctions);

            CreateElement(itemGroupDefExtElement, "Layout", variableGroup.Layout);
            CreateElement(itemGroupDefExtElement, "LayoutTemplateId", variableGroup.LayoutTemplateId);
            CreateElement(itemGroupDefExtElement, "LayoutTemplate", variableGroup.LayoutTemplate);
            CreateElement(itemGroupDefExtElement, "LayoutTemplateHeader", variableGroup.LayoutTemplateHeader);
            CreateElement(itemGroupDefExtElement, "LayoutTemplateFooter", variableGroup.LayoutTemplateFooter);
            CreateElement(itemGroupDefExtElement, "LayoutTemplateOverrideHeader", variableGroup.LayoutTemplateOverrideHeader);
            CreateElement(itemGroupDefExtElement, "LayoutTemplateOverrideFooter", variableGroup.LayoutTemplateOverrideFooter);
        }

        /// <summary>
        /// The ItemDefExt is written as a sibling under metaDataVersion, not inside the ItemDef.
        /// Range checks become RangeCheck children, and a code list is added for categorical
        /// variables and for any variable with missing values.
        /// </summary>
        private void CreateItemDef(Variable variable, XmlElement metaDataVersion)
        {
            XmlElement itemDefElement = CreateElement(metaDataVersion, "ItemDef");
            SetAttribute(itemDefElement, "OID", GetOID(CdiscOIDType.Item, variable.VariableId));
            SetAttribute(itemDefElement, "Name", variable.VariableName);

            //ItemDefExt
            CreateItemDefExt(metaDataVersion, variable);

            XmlElement descriptionElement = CreateElement(itemDefElement, "Description");
            CreateElement(descriptionElement, "TranslatedText", variable.Description);

            XmlElement questionElement = CreateElement(itemDefElement, "Question");
            CreateElement(questionElement, "TranslatedText", variable.DataEntryPrompt);

            // The numeric branch is tested first, so any type for which HasNumericValue is true
            // gets "double" here. For example, a NUMERIC variable with DecimalPoints 2 gets
            // DataType="double" and SignificantDigits="2". A type matching none of the branches
            // gets no DataType attribute.
            if (variable.VariableType == VariableType.NUMERIC_CALCULATION 
                || variable.VariableType.HasNumericValue())
            {
                SetAttribute(itemDefElement, "DataType", "double");

                // Only plain NUMERIC carries SignificantDigits. Calculated and other
                // numeric-valued types get the data type alone.
                if (variable.VariableType == VariableType.NUMERIC)
                {
                    SetAttribute(itemDefElement, "SignificantDigits", (int?)variable.DecimalPoints);
                }
            }
            else if (variable.VariableType == VariableType.DATE)
            {
                SetAttribute(itemDefElement, "DataType", "date");
            }
            else if (variable.VariableType == VariableType.TEXT)
            {
                SetAttribute(itemDefElement, "DataType", "text");
                // TEXT variables must have FieldSize set; reading Value on a null FieldSize throws
                // InvalidOperationException.
                SetAttribute(itemDefElement, "Length", variable.FieldSize.Value);
            }
            else if (variable.VariableType == VariableType.MEMO)
            {
                SetAttribute(itemDefElement, "DataType", "text");
            }
            else if (variable.VariableType == VariableType.DOCUMENT)
            {
                SetAttribute(itemDefElement, "DataType", "hexBinary");
            }
            
            // The export name is stored as SASFieldName and also forms the code list name ("cl_"
            // plus this value).
            SetAttribute(itemDefElement, "SASFieldName", variable.DataExportName);
            
            // The bound is written unchanged as text. For example, MinValue "0" gives a RangeCheck
            // with Comparator GE, CheckValue 0 and the message "Value must be greater than or
            // equal to 0". The importer finds it again by Comparator='GE'.
            if (!StringUtils.IsEmpty(variable.MinValue))
            {
                //Min constraint
                XmlElement minElement = CreateElement(itemDefElement, "RangeCheck");
                SetAttribute(minElement, "Comparator", "GE");
                CreateElement(minElement, "CheckValue", variable.MinValue);

                XmlElement minErrorElement = CreateElement(minElement, "ErrorMessage");
                CreateElement(minErrorElement, "TranslatedText", "Value must be greater than or equal to " + variable.MinValue);
            }
            
            // Mirrors the minimum check with Comparator LE. The importer selects it by that
            // comparator.
            if (!StringUtils.IsEmpty(variable.MaxValue))
            {
                //Max constraint
                XmlElement maxElement = CreateElement(itemDefElement, "RangeCheck");
                SetAttribute(maxElement, "Comparator", "LE");
                CreateElement(maxElement, "CheckValue", variable.MaxValue);

                XmlElement maxErrorElement = CreateElement(maxElement, "ErrorMessage");
                CreateElement(maxErrorElement, "TranslatedText", "Value must be less than or equal to " + variable.MaxValue);
            }
            
            // A code list is written for categorical types and also for any variable with at least
            // one missing value. The CodeListRef OID and the CodeList OID are both built from
            // VariableId, so they match.
            if (variable.VariableType.IsCategorical() || variable.MissingValues.Count > 0)
            {
                XmlElement codeListElement = CreateElement(itemDefElement, "CodeListRef");
                SetAttribute(codeListElement, "CodeListOID", GetOID(CdiscOIDType.CodeList, variable.VariableId));

                CreateCodeList(variable, metaDataVersion);
            }
        }

        /// <summary>
        /// Holds settings with no standard ODM counterpart. It uses the same Item OID as the
        /// ItemDef, which is how the importer pairs the two.
        /// </summary>
        private void CreateItemDefExt(XmlElement metaDataVersion, Variable variable)
        {
            XmlElement itemDefExtElement = CreateElement(metaDataVersion, "ItemDefExt");
            SetAttribute(itemDefExtElement, "OID", GetOID(CdiscOIDType.Item, variable.VariableId));
            
            SetAttribute(itemDefExtElement, "VariableTypeId", variable.VariableTypeId);
            SetAttribute(itemDefExtElement, "RequiredTypeId", variable.RequiredTypeId);
            SetAttribute(itemDefExtElement, "DefaultValue", variable.DefaultValue);
            SetAttribute(itemDefExtElement, "AnswerControlSuffix", variable.AnswerControlSuffix);

            SetAttribute(itemDefExtElement, "IsActive", variable.IsActive);
            SetAttribute(itemDefExtElement, "IsExportable", variable.IsExportable);
            SetAttribute(itemDefExtElement, "IsDeathDate", variable.IsDeathDate);
            SetAttribute(itemDefExtElement, "IsDiscontinuationDate", variable.IsDiscontinuationDate);

            SetAttribute(itemDefExtElement, "IncludeMissingValuesForExpression", variable.IncludeMissingValuesForExpression);
            SetAttribute(itemDefExtElement, "DisplayRequiredFieldIndicator", variable.DisplayRequiredFieldIndicator);
            SetAttribute(itemDefExtElement, "AllowDoubleDataEntry", variable.AllowDoubleDataEntry);

            SetAttribute(itemDefExtElement, "OwnedBy", variable.OwnedBy);
            SetAttribute(itemDefExtElement, "Version", variable.Version);
            SetAttribute(itemDefExtElement, "PublicId", variable.PublicId);

            SetAttribute(itemDefExtElement, "CssClass", variable.CssClass);
            SetAttribute(itemDefExtElement, "IndentLevel", variable.IndentLevel);
            SetAttribute(itemDefExtElement, "NotNumbered", variable.NotNumbered);
            SetAttribute(itemDefExtElement, "NumberOfTextLines", variable.NumberOfTextLines);

            SetAttribute(itemDefExtElement, "AnswerWidth", variable.AnswerWidth);
            SetAttribute(itemDefExtElement, "PromptWidth", variable.PromptWidth);
            SetAttribute(itemDefExtElement, "LeftColumnWidth", variable.LeftColumnWidth);
            SetAttribute(itemDefExtElement, "RightColumnWidth", variable.RightColumnWidth);

            CreateElement(itemDefExtElement, "LayoutTemplateId", variable.LayoutTemplateId);
            CreateElement(itemDefExtElement, "LayoutTemplate", variable.LayoutTemplate);
            // As at group level, a variable without an expression still gets empty Expression and
            // UserDefinedFunctions elements.
            CreateElement(itemDefExtElement, "Expression", variable.VariableExpression == null ? "" : variable.VariableExpression.Expression);
            CreateElement(itemDefExtElement, "UserDefinedFunctions", variable.VariableExpression == null ? "" : variable.VariableExpression.UserDefinedFunctions);
        }

        /// <summary>
        /// Writes a CodeList and a CodeListExt with the same OID under metaDataVersion. Each pick
        /// list element produces a CodeListItem in each of them, joined by CodedValue. Missing
        /// values go only into the CodeListExt, as MissingItem elements.
        /// </summary>
        private void CreateCodeList(Variable variable, XmlElement metaDataVersion)
        {
            //CodeList
            XmlElement codeListElement = CreateElement(metaDataVersion, "CodeList");
            SetAttribute(codeListElement, "OID", GetOID(CdiscOIDType.CodeList, variable.VariableId));
            SetAttribute(codeListElement, "Name", "cl_" + variable.DataExportName);
            SetAttribute(codeListElement, "DataType", "float");

            //CodeListExt
            XmlElement codeListExtElement = CreateElement(metaDataVersion, "CodeListExt");
            SetAttribute(codeListExtElement, "OID", GetOID(CdiscOIDType.CodeList, variable.VariableId));

            foreach (VariablePickListElement pickListElement in variable.PickListElements)
            {
                XmlElement codeListItemElement = CreateElement(codeListElement, "CodeListItem");
                XmlElement decodeElement = CreateElement(codeListItemElement, "Decode");
                CreateElement(decodeElement, "TranslatedText", pickListElement.DisplayName);

                // The same double? cast is used for the Ext item on the next CodeListItem, so both
                // CodedValue texts are formatted alike. The importer locates the Ext item by exact
                // string match on this text.
                SetAttribute(codeListItemElement, "CodedValue", (double?)pickListElement.PickListElementValue);
                // Rank records the pick list display order. The importer defaults it to 1 when
                // absent.
                SetAttribute(codeListItemElement, "Rank", pickListElement.DisplayOrder);

                XmlElement codeListItemExtElement = CreateElement(codeListExtElement, "CodeListItem");
                SetAttribute(codeListItemExtElement, "CodedValue", (double?)pickListElement.PickListElementValue);
                CreateElement(codeListItemExtElement, "DataEntryOverride", pickListElement.DataEntryOverride);
                SetAttribute(codeListItemExtElement, "IsMissingValue", pickListElement.IsMissingValue);
            }

            // Each MissingItem carries the code list OID. The importer selects missing items under
            // the CodeListExt by that OID, so it must equal the CodeListExt's own OID.
            foreach (VariableMissingValue missingValue in variable.MissingValues)
            {
                XmlElement missingItemExtElement = CreateElement(codeListExtElement, "MissingItem");
                SetAttribute(missingItemExtElement, "OID", GetOID(CdiscOIDType.CodeList, variable.VariableId));
                SetAttribute(missingItemExtElement, "MissingValueBegin", (double?)missingValue.MissingValueBegin);
                SetAttribute(missingItemExtElement, "MissingValueEnd", (double?)missingValue.MissingValueEnd);
                SetAttribute(missingItemExtElement, "DisplayName", missingValue.DisplayName);
                SetAttribute(missingItemExtElement, "DisplayOrder", missingValue.DisplayOrder);
            }
        }

        /// <summary>
        /// OrderNumber is required on import, where it becomes the variable's DisplayOrder.
        /// </summary>
        private void CreateItemRef(Variable variable, XmlElement itemGroupDef)
        {
            XmlElement itemRefElement = CreateElement(itemGroupDef, "ItemRef");
            SetAttribute(itemRefElement, "ItemOID", GetOID(CdiscOIDType.Item, variable.VariableId));
            SetAttribute(itemRefElement, "OrderNumber", variable.DisplayOrder);
            // Only RequiredType.OPTIONAL maps to "No"; every other required type is written as
            // mandatory.
            SetAttribute(itemRefElement, "Mandatory", variable.RequiredType == RequiredType.OPTIONAL ? "No" : "Yes");
        }
    }
}
