/*
 * Writes one variable group as CDISC study metadata: a form holding a single item group, an item
 * definition per variable, code lists where needed, and an extension element beside each standard
 * element for the remaining fields. CreateDefinitionRecords is the only public entry point; it
 * writes the form and then the item group, which writes each variable's ItemDef, extension and
 * optional code list at metaDataVersion level while adding an ItemRef into the group. Standard
 * elements and their extensions are linked only by sharing an OID built by GetOID from the same id
 * and OID type, so both sides must pass identical arguments.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;
using System.Xml;

namespace CymeVik.Business.ImportExport.Pre33.Imports.Cdisc
{
    public class CdiscVariableGroupExporter : CdiscBase
    {
        public CdiscVariableGroupExporter(XmlDocument document) : base(document)
        {
        }

        public void CreateDefinitionRecords(VariableGroup variableGroup, XmlElement metaDataVersion)
        {
            // The form is created before the item group; both take the same metaDataVersion
            // parent.
            CreateFormDef(variableGroup, metaDataVersion);
            CreateItemGroupDef(variableGroup, metaDataVersion);
        }

        private void CreateFormDef(VariableGroup variableGroup, XmlElement metaDataVersion)
        {
            var formDefNode = CreateElement(metaDataVersion, "FormDef");
            SetAttribute(formDefNode, "OID", GetOID(CdiscOIDType.Form, variableGroup.VariableGroupId));
            SetAttribute(formDefNode, "Name", variableGroup.VariableGroupName);
            // Repeating is fixed to No for the form and its item group, and the ItemGroupRef is
            // always Mandatory.
            SetAttribute(formDefNode, "Repeating", "No");
            CreateDescription(formDefNode, variableGroup.Description);

            var itemGroupRefNode = CreateElement(formDefNode, "ItemGroupRef");
            // Form and item group OIDs both come from VariableGroupId with different OID types, so
            // each variable group maps to exactly one form holding exactly one item group, and
            // this ref must match the OID in CreateItemGroupDef.
            SetAttribute(itemGroupRefNode, "ItemGroupOID", GetOID(CdiscOIDType.ItemGroup, variableGroup.VariableGroupId));
            SetAttribute(itemGroupRefNode, "Mandatory", "Yes");
        }

        private void CreateItemGroupDef(VariableGroup variableGroup, XmlElement metaDataVersion)
        {
            var itemGroupDefNode = CreateElement(metaDataVersion, "ItemGroupDef");
            SetAttribute(itemGroupDefNode, "OID", GetOID(CdiscOIDType.ItemGroup, variableGroup.VariableGroupId));
            SetAttribute(itemGroupDefNode, "Name", variableGroup.VariableGroupName);
            SetAttribute(itemGroupDefNode, "Repeating", "No");

            // The extension is a sibling of ItemGroupDef under metaDataVersion, matched to it by
            // the same item group OID.
            CreateItemGroupDefExt(variableGroup, metaDataVersion);

            // Each variable yields an ItemDef, its extension and any code list at metaDataVersion
            // level, plus an ItemRef inside this group; the ItemRef's ItemOID and the ItemDef OID
            // are both derived from VariableId, which is what links them.
            foreach (var variable in variableGroup.Variables)
            {
                CreateItemDef(variable, metaDataVersion);
                CreateItemRef(variable, itemGroupDefNode);
            }
        }

        private void CreateItemGroupDefExt(VariableGroup variableGroup, XmlElement metaDataVersion)
        {
            // Display, permission and layout settings of the group are carried here as attributes
            // and child elements because the standard ItemGroupDef written above holds only OID,
            // name and repeat flag.
            var itemGroupDefExtNode = CreateElement(metaDataVersion, ConstantsCdiscExt.ItemGroupDefExt);
            SetAttribute(itemGroupDefExtNode, "OID", GetOID(CdiscOIDType.ItemGroup, variableGroup.VariableGroupId));
            SetAttribute(itemGroupDefExtNode, "CategoryId", variableGroup.CategoryId);
            SetAttribute(itemGroupDefExtNode, "DisplayOrder", variableGroup.DisplayOrder);
            SetAttribute(itemGroupDefExtNode, "IsNameDisplayed", variableGroup.IsNameDisplayed);
            SetAttribute(itemGroupDefExtNode, "HasPageBreakBefore", variableGroup.HasPageBreakBefore);
            SetAttribute(itemGroupDefExtNode, "AllowDoubleDataEntry", variableGroup.AllowDoubleDataEntry);
            SetAttribute(itemGroupDefExtNode, "AllowOtherProjectsToCopy", variableGroup.AllowOtherProjectsToCopy);
            SetAttribute(itemGroupDefExtNode, "AllowSubjectsToEnterData", variableGroup.AllowSubjectsToEnterData);
            SetAttribute(itemGroupDefExtNode, "IsActive", variableGroup.IsActive);
            // This attribute is filled from the group's electronic-signature setting.
            SetAttribute(itemGroupDefExtNode, "IsElectronicSignatureRequired", variableGroup.IsElectronicSignatureRequired);
            SetAttribute(itemGroupDefExtNode, "IsPublished", variableGroup.IsPublished);
            SetAttribute(itemGroupDefExtNode, "CssClass", variableGroup.CssClass);
            SetAttribute(itemGroupDefExtNode, "DefaultAnswerWidth", variableGroup.DefaultAnswerWidth);
            SetAttribute(itemGroupDefExtNode, "DefaultPromptWidth", variableGroup.DefaultPromptWidth);
            SetAttribute(itemGroupDefExtNode, "DefaultLeftColumnWidth", variableGroup.DefaultLeftColumnWidth);
            SetAttribute(itemGroupDefExtNode, "DefaultRightColumnWidth", variableGroup.DefaultRightColumnWidth);
            SetAttribute(itemGroupDefExtNode, "DisplayRequiredFieldIndicators", variableGroup.DisplayRequiredFieldIndicators);
            SetAttribute(itemGroupDefExtNode, "DisplayVariableNumbers", variableGroup.DisplayVariableNumbers);

            // A group without an expression still gets empty Expression and UserDefinedFunctions
            // elements, so the set of child elements does not depend on whether an expression
            // exists.
            var expression = variableGroup.VariableGroupExpression;
            CreateElement(itemGroupDefExtNode, "Expression", expression == null ? "" : expression.Expression);
            CreateElement(itemGroupDefExtNode, "UserDefinedFunctions", expression == null ? "" : expression.UserDefinedFunctions);
            CreateElement(itemGroupDefExtNode, "Layout", variableGroup.Layout);
            CreateElement(itemGroupDefExtNode, "LayoutTemplateId", variableGroup.LayoutTemplateId);
            CreateElement(itemGroupDefExtNode, "LayoutTemplate", variableGroup.LayoutTemplate);
            CreateElement(itemGroupDefExtNode, "LayoutTemplateHeader", variableGroup.LayoutTemplateHeader);
            CreateElement(itemGroupDefExtNode, "LayoutTemplateFooter", variableGroup.LayoutTemplateFooter);
            CreateElement(itemGroupDefExtNode, "LayoutTemplateOverrideHeader", variableGroup.LayoutTemplateOverrideHeader);
            CreateElement(itemGroupDefExtNode, "LayoutTemplateOverrideFooter", variableGroup.LayoutTemplateOverrideFooter);
        }

        private void CreateItemDef(Variable variable, XmlElement metaDataVersion)
        {
            var itemDefNode = CreateElement(metaDataVersion, "ItemDef");
            // This OID must match the one CreateItemRef and CreateItemDefExt build for the same
            // variable.
            SetAttribute(itemDefNode, "OID", GetOID(CdiscOIDType.Item, variable.VariableId));
            SetAttribute(itemDefNode, "Name", variable.VariableName);
            // The extension is written at metaDataVersion level, not inside ItemDef, and is tied
            // to it by the shared item OID.
            CreateItemDefExt(metaDataVersion, variable);

            var descriptionNode = CreateElement(itemDefNode, "Description");
            CreateElement(descriptionNode, "TranslatedText", variable.Description);

            var questionNode = CreateElement(itemDefNode, "Question");
            CreateElement(questionNode, "TranslatedText", variable.DataEntryPrompt);

            // Worked case: a Numeric variable with DecimalPoints 2 gets DataType double and
            // SignificantDigits 2, while a NumericCalculation variable gets double with no
            // SignificantDigits. A type matched by none of the branches below gets no DataType
            // attribute at all.
            if (variable.VariableType == CymeVik.Common.Core.Enums.VariableType.NumericCalculation || variable.VariableType.HasNumericValue())
            {
                //the SDTM spec uses a "float" for XML data, but "double" is required to match schema
                SetAttribute(itemDefNode, "DataType", "double");
                
                //for presentation purposes, define SignificantDigits property based on variable.DecimalPoints
                if (variable.VariableType == CymeVik.Common.Core.Enums.VariableType.Numeric)
                    SetAttribute(itemDefNode, "SignificantDigits", (int?)variable.DecimalPoints);
            }
            else if (variable.VariableType == CymeVik.Common.Core.Enums.VariableType.Date)
            {
                SetAttribute(itemDefNode, "DataType", "date");
            }
            else if (variable.VariableType == CymeVik.Common.Core.Enums.VariableType.Text)
            {
                SetAttribute(itemDefNode, "DataType", "text");
                // FieldSize is read through .Value without a check, so a Text variable is expected
                // to carry a field size.
                SetAttribute(itemDefNode, "Length", variable.FieldSize.Value);
            }
            else if (variable.VariableType == CymeVik.Common.Core.Enums.VariableType.Memo)
            {
                // Memo maps to text like Text, but gets no Length.
                SetAttribute(itemDefNode, "DataType", "text");
            }
            else if (variable.VariableType == CymeVik.Common.Core.Enums.VariableType.Document)
            {
                SetAttribute(itemDefNode, "DataType", "hexBinary");
            }


            SetAttribute(itemDefNode, "SASFieldName", variable.DataExportName);

            // Minimum and maximum each add their own RangeCheck, so either, both or neither may
            // appear. With MinValue 0 and MaxValue 120 the item gets a GE check on 0 and an LE
            // check on 120, each with a message built from that same value.
            if (!variable.MinValue.IsEmpty())
            {
                var rangeCheck = CreateElement(itemDefNode, "RangeCheck");
                SetAttribute(rangeCheck, "Comparator", "GE");
                CreateElement(rangeCheck, "CheckValue", variable.MinValue);
                var errorMessage = CreateElement(rangeCheck, "ErrorMessage");
                CreateElement(errorMessage, "TranslatedText", "Value must be greater than or equal to " + variable.MinValue);
            }

            if (!variable.MaxValue.IsEmpty())
            {
                var rangeCheck = CreateElement(itemDefNode, "RangeCheck");
                SetAttribute(rangeCheck, "Comparator", "LE");
                CreateElement(rangeCheck, "CheckValue", variable.MaxValue);
                var errorMessage = CreateElement(rangeCheck, "ErrorMessage");
                CreateElement(errorMessage, "TranslatedText", "Value must be less than or equal to " + variable.MaxValue);
            }

            // A code list is written for categorical types and also for any variable that has
            // missing values; the CodeListRef and the CodeList share an OID derived from
            // VariableId.
            if (variable.VariableType.IsCategorical() || variable.MissingValues.Count > 0)
            {
                var codeListRef = CreateElement(itemDefNode, "CodeListRef");
                SetAttribute(codeListRef, "CodeListOID", GetOID(CdiscOIDType.CodeList, variable.VariableId));
                CreateCodeList(variable, metaDataVersion);
            }
        }

        private void CreateItemDefExt(XmlElement metaDataVersion, Variable variable)
        {
            var node = CreateElement(metaDataVersion, ConstantsCdiscExt.ItemDefExt);
            SetAttribute(node, "OID", GetOID(CdiscOIDType.Item, variable.VariableId));

            SetAttribute(node, "VariableTypeId", variable.VariableTypeId);
            SetAttribute(node, "RequiredTypeId", variable.RequiredTypeId);
            SetAttribute(node, "DefaultValue", variable.DefaultValue);
            SetAttribute(node, "AnswerControlSuffix", variable.AnswerControlSuffix);
            SetAttribute(node, "IsActive", variable.IsActive);
            SetAttribute(node, "IsExportable", variable.IsExportable);
            SetAttribute(node, "IsDeathDate", variable.IsDeathDate);
            SetAttribute(node, "IsDiscontinuationDate", variable.IsDiscontinuationDate);
            SetAttribute(node, "IncludeMissingValuesForExpression", variable.IncludeMissingValuesForExpression);
            SetAttribute(node, "DisplayRequiredFieldIndicator", variable.DisplayRequiredFieldIndicator);
            SetAttribute(node, "AllowDoubleDataEntry", variable.AllowDoubleDataEntry);
            SetAttribute(node, "OwnedBy", variable.OwnedBy);
            SetAttribute(node, "Version", variable.Version);
            SetAttribute(node, "PublicId", variable.PublicId);
            SetAttribute(node, "CssClass", variable.CssClass);
            SetAttribute(node, "IndentLevel", variable.IndentLevel);
            SetAttribute(node, "NotNumbered", variable.NotNumbered);
            SetAttribute(node, "NumberOfTextLines", variable.NumberOfTextLines);
            SetAttribute(node, "AnswerWidth", variable.AnswerWidth);
            SetAttribute(node, "PromptWidth", variable.PromptWidth);
            SetAttribute(node, "LeftColumnWidth", variable.LeftColumnWidth);
            SetAttribute(node, "RightColumnWidth", variable.RightColumnWidth);

            CreateElement(node, "LayoutTemplateId", variable.LayoutTemplateId);
            CreateElement(node, "LayoutTemplate", variable.LayoutTemplate);
            CreateElement(node, "Expression", variable.VariableExpression == null ? "" : variable.VariableExpression.Expression);
            CreateElement(node, "UserDefinedFunctions", variable.VariableExpression == null ? "" : variable.VariableExpression.UserDefinedFunctions);
        }

        private void CreateCodeList(Variable variable, XmlElement metaDataVersion)
        {
            var codeListNode = CreateElement(metaDataVersion, "CodeList");
            SetAttribute(codeListNode, "OID", GetOID(CdiscOIDType.CodeList, variable.VariableId));
            // The name is cl_ followed by the export name, so it changes whenever DataExportName
            // does.
            SetAttribute(codeListNode, "Name", "cl_" + variable.DataExportName);
            SetAttribute(codeListNode, "DataType", "float");

            // Extension data for the list goes into a separate CodeListExt sibling with the same
            // OID rather than inside CodeList.
            var codeListExtNode = CreateElement(metaDataVersion, ConstantsCdiscExt.CodeListExt);
            SetAttribute(codeListExtNode, "OID", GetOID(CdiscOIDType.CodeList, variable.VariableId));

            foreach (var pickListElement in variable.PickListElements)
            {
                // Each pick list element yields a standard CodeListItem and a CodeListItemExt
                // entry; the two are paired only by carrying the same CodedValue.
                var codeListItemNode = CreateElement(codeListNode, "CodeListItem");

                var decodeNode = CreateElement(codeListItemNode, "Decode");
                CreateElement(decodeNode, "TranslatedText", pickListElement.DisplayName);
                // The value is cast to double? before writing, and the item's Rank comes from the
                // element's DisplayOrder.
                SetAttribute(codeListItemNode, "CodedValue", (double?)pickListElement.PickListElementValue);
                SetAttribute(codeListItemNode, "Rank", pickListElement.DisplayOrder);

                var codeListItemExt = CreateElement(codeListExtNode, ConstantsCdiscExt.CodeListItemExt);
                SetAttribute(codeListItemExt, "CodedValue", (double?)pickListElement.PickListElementValue);
                CreateElement(codeListItemExt, "DataEntryOverride", pickListElement.DataEntryOverride);
                SetAttribute(codeListItemExt, "IsMissingValue", pickListElement.IsMissingValue);
            }

            // Each missing value range becomes a MissingItem under CodeListExt, carrying the code
            // list OID plus its begin and end values, display name and order.
            foreach (VariableMissingValue missingValue in variable.MissingValues)
            {
                var node = CreateElement(codeListExtNode, ConstantsCdiscExt.MissingItem);
                SetAttribute(node, "OID", GetOID(CdiscOIDType.CodeList, variable.VariableId));
                SetAttribute(node, "MissingValueBegin", (double?)missingValue.MissingValueBegin);
                SetAttribute(node, "MissingValueEnd", (double?)missingValue.MissingValueEnd);
                SetAttribute(node, "DisplayName", missingValue.DisplayName);
                SetAttribute(node, "DisplayOrder", missingValue.DisplayOrder);
            }
        }

        private void CreateItemRef(Variable variable, XmlElement itemGroupDef)
        {
            var itemRef = CreateElement(itemGroupDef, "ItemRef");
            SetAttribute(itemRef, "ItemOID", GetOID(CdiscOIDType.Item, variable.VariableId));
            SetAttribute(itemRef, "OrderNumber", variable.DisplayOrder);
            // Only NOT_Req gives Mandatory No; every other required type gives Yes.
            SetAttribute(itemRef, "Mandatory", variable.RequiredType == CymeVik.Common.Core.Enums.RequiredType.NOT_Req ? "No" : "Yes");
        }
    }
}
