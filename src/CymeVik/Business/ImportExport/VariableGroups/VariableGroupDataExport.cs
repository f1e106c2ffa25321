/*
 * Writes one variable group into an XML document as a "variableGroup" element under the given
 * parent, holding its settings as attributes, an optional description, a dependency expression, a
 * layout node and then whatever the supplied variable exporter adds. ExportData is the entry
 * point; SetAttributes and AddLayoutNode each fill part of the same element in turn, and the
 * variable exporter is handed that element last. The element's id comes from the caller's
 * nextExportId rather than from the group, and every value is written in the text form that
 * VariableGroupDataImport reads back.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.VariableGroups
{
    public static class VariableGroupDataExport
    {
        /// <summary>
        /// The order of calls fixes the child order of the group element: description (written
        /// inside SetAttributes), then dependency, then layout, then the variables. The importer
        /// looks children up by name, so this order matters only to readers of the file.
        /// </summary>
        public static void ExportData(VariableGroup variableGroup, string nextExportId, VariableDataExport variableExporter, XmlDocument document,
                                       XmlElement variableGroupsNode)
        {
            var variableGroupNode = XmlUtils.CreateElement(document, variableGroupsNode, "variableGroup");
            variableGroupNode.SetAttribute("id", nextExportId);
            SetAttributes(variableGroup, document, variableGroupNode);

            // "dependency" is the element name VariableGroupDataImport.SetDependency looks up, so
            // both must change together.
            ImportExportUtils.AddExpressionNode(variableGroup.VariableGroupExpression, document, variableGroupNode, "dependency");
            
            AddLayoutNode(variableGroup, document, variableGroupNode);
            
            variableExporter.ExportData(variableGroup, document, variableGroupNode);
        }


        /// <summary>
        /// Every attribute is written whatever the layout type. The left and right column widths
        /// are nullable ints, so a null width becomes an empty attribute value.
        /// </summary>
        private static void AddLayoutNode(VariableGroup variableGroup, XmlDocument document, XmlElement variableGroupNode)
        {
            var layoutNode = XmlUtils.CreateElement(document, variableGroupNode, "layout");
            layoutNode.SetAttribute("type", IdConverter.GetLayoutTemplateTypeText(variableGroup.LayoutTemplateType));
            layoutNode.SetAttribute("addPageBreakBefore", ImportExportUtils.GetTextForBoolean(variableGroup.HasPageBreakBefore));
            layoutNode.SetAttribute("isNameDisplayed", ImportExportUtils.GetTextForBoolean(variableGroup.IsNameDisplayed));
            layoutNode.SetAttribute("displayVariableNumbers", ImportExportUtils.GetTextForBoolean(variableGroup.DisplayVariableNumbers));
            layoutNode.SetAttribute("displayRequiredFieldIndicators", ImportExportUtils.GetTextForBoolean(variableGroup.DisplayRequiredFieldIndicators));
            layoutNode.SetAttribute("defaultLeftColumnWidth", variableGroup.DefaultLeftColumnWidth.ToString());
            layoutNode.SetAttribute("defaultRightColumnWidth", variableGroup.DefaultRightColumnWidth.ToString());
            layoutNode.SetAttribute("defaultAnswerWidth", variableGroup.DefaultAnswerWidth.ToString());
            layoutNode.SetAttribute("defaultPromptWidth", variableGroup.DefaultPromptWidth.ToString());
            layoutNode.SetAttribute("cssClass", variableGroup.CssClass);

            // This nested element is also named "layout"; the importer finds it with
            // GetInnerText("layout") relative to the outer layout node.
            if (!string.IsNullOrEmpty(variableGroup.Layout))
            {
                XmlUtils.CreateElementAndAddCData(document, layoutNode, "layout", variableGroup.Layout);
            }

            // only include these nodes if it is a user-defined layout
            if (variableGroup.LayoutTemplateType == LayoutTemplateType.UserDefined)
            {
                if (!string.IsNullOrEmpty(variableGroup.LayoutTemplateHeader))
                {
                    XmlUtils.CreateElementAndAddCData(document, layoutNode, "layoutTemplateHeader", variableGroup.LayoutTemplateHeader);
                }

                // Unlike its optional siblings, the template body is written for every
                // user-defined layout, whatever its content.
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
        /// Booleans go through GetTextForBoolean and the category through IdConverter text, so the
        /// importer can map them back with GetBooleanFromText and GetCategoryFromText.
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

            // An empty or null description produces no element; on import that reads back as
            // whatever GetInnerText gives for a missing child.
            if (!string.IsNullOrEmpty(variableGroup.Description))
            {
                XmlUtils.CreateElementAndAddCData(document, variableGroupNode, "description", variableGroup.Description);
            }
        }

    }
}
