/*
 * Writes one variable group as a "variableGroup" element under the caller's groups node, tagged
 * with the id the caller supplies. The group's own attributes come first, then its dependency
 * expression, then its layout, and last the "variables" child written by
 * VariableDataExport.ExportData. nextExportId is written exactly as given, so keeping ids distinct
 * across groups is up to the caller.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.VariableGroups
{
    public static class VariableGroupDataExport
    {        
        public static void ExportData(VariableGroup variableGroup, string nextExportId, XmlDocument document, XmlElement variableGroupsNode)
        {
            XmlElement variableGroupNode = XmlUtils.CreateNewElement(document, variableGroupsNode, "variableGroup");
            variableGroupNode.SetAttribute("id", nextExportId);
            SetAttributes(variableGroup, document, variableGroupNode);
            // Because SetAttributes may already have added a description child, the group's
            // children come in the order description, dependency, layout, variables, where
            // present.
            ImportExportUtils.AddExpressionNode(variableGroup.VariableGroupExpression, document, variableGroupNode, "dependency");
            AddLayoutNode(variableGroup, document, variableGroupNode);
            VariableDataExport.ExportData(variableGroup, document, variableGroupNode);
        }

        /// <summary>
        /// Always writes a layout element for the group. The type text is built with true as
        /// IdConverter's second argument, where the variable exporter passes false. The default
        /// widths are written with plain ToString.
        /// </summary>
        private static void AddLayoutNode(VariableGroup variableGroup, XmlDocument document, XmlElement variableGroupNode)
        {
            XmlElement layoutNode = XmlUtils.CreateNewElement(document, variableGroupNode, "layout");
            
            layoutNode.SetAttribute("type", IdConverter.GetLayoutTemplateTypeText(variableGroup.LayoutTemplateType, true));
            layoutNode.SetAttribute("addPageBreakBefore", ImportExportUtils.GetTextForBoolean(variableGroup.HasPageBreakBefore));
            layoutNode.SetAttribute("isNameDisplayed", ImportExportUtils.GetTextForBoolean(variableGroup.IsNameDisplayed));
            layoutNode.SetAttribute("displayVariableNumbers", ImportExportUtils.GetTextForBoolean(variableGroup.DisplayVariableNumbers));
            layoutNode.SetAttribute("displayRequiredFieldIndicators", ImportExportUtils.GetTextForBoolean(variableGroup.DisplayRequiredFieldIndicators));
            layoutNode.SetAttribute("defaultLeftColumnWidth", variableGroup.DefaultLeftColumnWidth.ToString());
            layoutNode.SetAttribute("defaultRightColumnWidth", variableGroup.DefaultRightColumnWidth.ToString());
            layoutNode.SetAttribute("defaultAnswerWidth", variableGroup.DefaultAnswerWidth.ToString());
            layoutNode.SetAttribute("defaultPromptWidth", variableGroup.DefaultPromptWidth.ToString());

            layoutNode.SetAttribute("cssClass", variableGroup.CssClass);
            // The group's Layout text goes in a child also named "layout", nested inside this
            // layout element, and only when non-empty.
            if (!string.IsNullOrEmpty(variableGroup.Layout))
            {
                XmlUtils.CreateElementAndAddCData(document, layoutNode, "layout", variableGroup.Layout);
            }
            // Header, footer and override texts are written only for a Custom layout and only when
            // non-empty. The layoutTemplate child is written for every Custom group, with no
            // emptiness check.
            if (variableGroup.LayoutTemplateType == LayoutTemplateType.Custom)
            {
                if (!string.IsNullOrEmpty(variableGroup.LayoutTemplateHeader))
                {
                    XmlUtils.CreateElementAndAddCData(document, layoutNode, "layoutTemplateHeader", variableGroup.LayoutTemplateHeader);
                }
                XmlUtils.CreateElementAndAddCData(document, layoutNode, "layoutTemplate", variableGroup.LayoutTemplate);
                if (!string.IsNullOrEmpty(variableGroup.LayoutTemplateFooter))
                {
                    XmlUtils.CreateElementAndAddCData(document, layoutNode, "layoutTemplateFooter", variableGroup.LayoutTemplateFooter);
                }
                if (!string.IsNullOrEmpty(variableGroup.LayoutTemplateOverrideHeader))
                {
                    XmlUtils.CreateElementAndAddCData(document, layoutNode, "layoutTemplateOverrideHeader", variableGroup.LayoutTemplateOverrideHeader);
                }
                if (!string.IsNullOrEmpty(variableGroup.LayoutTemplateOverrideFooter))
                {
                    XmlUtils.CreateElementAndAddCData(document, layoutNode, "layoutTemplateOverrideFooter", variableGroup.LayoutTemplateOverrideFooter);
                }
            }
        }

        /// <summary>
        /// Scalar settings go on the group element as attributes: booleans through
        /// GetTextForBoolean, the category through IdConverter.GetCategoryText, and display order
        /// as plain text. The description is free text, so it becomes a CDATA child and is left out
        /// when null or empty.
        /// </summary>
        private static void SetAttributes(VariableGroup variableGroup, XmlDocument document, XmlElement variableGroupNode)
        {
            variableGroupNode.SetAttribute("name", variableGroup.VariableGroupName);
            variableGroupNode.SetAttribute("active", ImportExportUtils.GetTextForBoolean(variableGroup.IsActive));
            variableGroupNode.SetAttribute("allowDoubleDataEntry", ImportExportUtils.GetTextForBoolean(variableGroup.AllowDoubleDataEntry));
            variableGroupNode.SetAttribute("allowOtherProjectsToCopy", ImportExportUtils.GetTextForBoolean(variableGroup.AllowOtherProjectsToCopy));
            variableGroupNode.SetAttribute("allowSubjectsToEnterData", ImportExportUtils.GetTextForBoolean(variableGroup.AllowSubjectsToEnterData));
            variableGroupNode.SetAttribute("category", IdConverter.GetCategoryText(variableGroup.Category));
            variableGroupNode.SetAttribute("displayOrder", variableGroup.DisplayOrder.ToString());
            variableGroupNode.SetAttribute("requireElectronicSignature", ImportExportUtils.GetTextForBoolean(variableGroup.IsElectronicSignatureRequired));
            if (!string.IsNullOrEmpty(variableGroup.Description))
            {
                XmlUtils.CreateElementAndAddCData(document, variableGroupNode, "description", variableGroup.Description);
            }
        }
    }
}
