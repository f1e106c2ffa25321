/*
 * Turns one variableGroup XML element into a saved VariableGroup. ImportData builds the group from
 * the options, reads its attributes, dependency expression and layout, and hands the variables to
 * VariableDataImport. It then clears derived expression data, saves the group, and publishes it
 * when the import targets a versioned project. The constructor's flags apply to every group
 * imported through the same instance.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.SystemData;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.VariableGroups
{
    public class VariableGroupDataImport
    {
        /// <summary>
        /// These three flags are passed unchanged to VariableDataImport for each group.
        /// </summary>
        private readonly bool _allowVariableCodesToChange;
        private readonly bool _isDeathDateSet;
        private readonly bool _isDiscontinuationDateSet;
        private readonly VariableGroupImportOptions _options;

        public VariableGroupDataImport(VariableGroupImportOptions options, bool allowVariableCodesToChange, bool isDeathDateSet, bool isDiscontinuationDateSet)
        {
            _options = options;
            _allowVariableCodesToChange = allowVariableCodesToChange;
            _isDeathDateSet = isDeathDateSet;
            _isDiscontinuationDateSet = isDiscontinuationDateSet;
        }

        /// <summary>
        /// The order matters. The dependency expression is set before the variables are imported
        /// and is reset after they exist. The group is saved before publishing, which reads its
        /// LastUpdateDate, and the returned id is the saved group's id.
        /// </summary>
        public int ImportData(XmlElement variableGroupNode)
        {
            var variableGroup = CreateVariableGroup(variableGroupNode);
            SetAttributes(variableGroup, variableGroupNode);
            SetDependency(variableGroup, variableGroupNode);
            AddLayoutNode(variableGroup, variableGroupNode);
            VariableDataImport.ImportData(variableGroup, _allowVariableCodesToChange, _options.AllowDoubleDataEntryOverride, _isDeathDateSet, _isDiscontinuationDateSet, variableGroupNode);
            ResetDependencyAndNumericCalculations(variableGroup);
            VariableGroupManager.UpdateDataAndRecreateVariableGroup(variableGroup, VariableGroupRequirednessChanges.None);
            // A null ProjectUsesVersioning counts as false. Publishing needs both a project id and
            // versioning.
            if (_options.ProjectId.HasValue && _options.ProjectUsesVersioning == true)
            {
                VariableGroupManager.Publish(_options.UserId, variableGroup.VariableGroupIdentity, "IMPORT", variableGroup.LastUpdateDate.Value);
            }
            return variableGroup.VariableGroupId;
        }

        private static void ResetDependencyAndNumericCalculations(VariableGroup variableGroup)
        {
            // variable group dependency and numeric calculation expressions need to be re-written because
            // they were written before their variables had codes
            if (variableGroup.VariableGroupExpression != null)
            {
                variableGroup.VariableGroupExpression.DependentVariables = null;
                variableGroup.NullOutConsolidatedAndExecutableExpressions();
            }
            // Only numeric calculation variables are reset; other variable types keep their
            // expressions as imported.
            foreach (var variable in variableGroup.Variables)
            {
                if (variable.VariableType == VariableType.NumericCalculation)
                {
                    variable.VariableExpression.DependentVariables = null;
                    variable.NullOutConsolidatedAndExecutableExpressions();
                }
            }
        }

        /// <summary>
        /// The dependency element is optional; without it the group keeps the expression it was
        /// constructed with. The expression is built with the group's own alias provider.
        /// </summary>
        private static void SetDependency(VariableGroup variableGroup, XmlElement variableGroupNode)
        {
            var dependencyNode = variableGroupNode["dependency"];
            if (dependencyNode == null) return;

            var expression = ImportExportUtils.CreateVariableExpressionFromXml(variableGroup.VariableAliasProvider, null, dependencyNode);
            variableGroup.VariableGroupExpression = expression;
        }

        /// <summary>
        /// Expects a layout child element, whose attributes are read directly. Flag attributes are
        /// read with false as the fallback. The left and right column widths are nullable, while
        /// the answer and prompt widths are read as int.
        /// </summary>
        private static void AddLayoutNode(VariableGroup variableGroup, XmlElement variableGroupNode)
        {
            var layoutNode = variableGroupNode["layout"];

            variableGroup.LayoutTemplateId = (int)IdConverter.GetLayoutTemplateTypeFromText(layoutNode.GetAttribute("type"));
            variableGroup.HasPageBreakBefore = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(layoutNode, "addPageBreakBefore"), false);
            variableGroup.IsNameDisplayed = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(layoutNode, "isNameDisplayed"), false);
            variableGroup.DisplayVariableNumbers = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(layoutNode, "displayVariableNumbers"), false);
            variableGroup.DisplayRequiredFieldIndicators = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(layoutNode, "displayRequiredFieldIndicators"), false);
            variableGroup.DefaultLeftColumnWidth = XmlUtils.GetAttr<int?>(layoutNode, "defaultLeftColumnWidth");
            variableGroup.DefaultRightColumnWidth = XmlUtils.GetAttr<int?>(layoutNode, "defaultRightColumnWidth");
            variableGroup.DefaultAnswerWidth = XmlUtils.GetAttr<int>(layoutNode, "defaultAnswerWidth");
            variableGroup.DefaultPromptWidth = XmlUtils.GetAttr<int>(layoutNode, "defaultPromptWidth");
            variableGroup.CssClass = XmlUtils.GetAttr(layoutNode, "cssClass");
            
            variableGroup.Layout = XmlUtils.GetInnerText(layoutNode, "layout");
            // The five custom template sections are read only for a Custom layout type; for other
            // types they are left unset.
            if (variableGroup.LayoutTemplateType == LayoutTemplateType.Custom)
            {
                variableGroup.LayoutTemplateHeader = XmlUtils.GetInnerText(layoutNode, "layoutTemplateHeader");
                variableGroup.LayoutTemplate = XmlUtils.GetInnerText(layoutNode, "layoutTemplate");
                variableGroup.LayoutTemplateFooter = XmlUtils.GetInnerText(layoutNode, "layoutTemplateFooter");
                variableGroup.LayoutTemplateOverrideHeader = XmlUtils.GetInnerText(layoutNode, "layoutTemplateOverrideHeader");
                variableGroup.LayoutTemplateOverrideFooter = XmlUtils.GetInnerText(layoutNode, "layoutTemplateOverrideFooter");
            }
        }

        /// <summary>
        /// A non-null AllowDoubleDataEntryOverride wins over the XML attribute for both true and
        /// false. For example, an override of false with allowDoubleDataEntry="true" gives false.
        /// </summary>
        private void SetAttributes(VariableGroup variableGroup, XmlElement variableGroupNode)
        {
            variableGroup.VariableGroupName = XmlUtils.GetAttr(variableGroupNode, "name");
            variableGroup.IsActive = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(variableGroupNode, "active"), false);
            variableGroup.AllowDoubleDataEntry = _options.AllowDoubleDataEntryOverride ?? ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(variableGroupNode, "allowDoubleDataEntry"), false);
            variableGroup.AllowOtherProjectsToCopy = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(variableGroupNode, "allowOtherProjectsToCopy"), false);
            variableGroup.AllowSubjectsToEnterData = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(variableGroupNode, "allowSubjectsToEnterData"), false);
            variableGroup.DisplayOrder = XmlUtils.GetAttr<int>(variableGroupNode, "displayOrder");
            variableGroup.IsElectronicSignatureRequired = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(variableGroupNode, "requireElectronicSignature"), false);
            variableGroup.Description = XmlUtils.GetInnerText(variableGroupNode, "description");
        }
        
        /// <summary>
        /// CategoryOverride wins over the "category" attribute. Null option flags become false
        /// through the == true tests. So a null double data entry override gives false here, and
        /// SetAttributes later takes the XML value instead.
        /// </summary>
        private VariableGroup CreateVariableGroup(XmlElement variableGroupNode)
        {
            VariableGroupCategory category = _options.CategoryOverride ?? IdConverter.GetCategoryFromText(variableGroupNode.GetAttribute("category"));
            var allowDoubleDataEntry = _options.AllowDoubleDataEntryOverride == true;   
            var projectUsesVersioning = _options.ProjectUsesVersioning == true;
            var variableGroup = new VariableGroup(_options.UserId, _options.CustomerId, _options.ProjectId, allowDoubleDataEntry, projectUsesVersioning, category);
            return variableGroup;
        }
    }
}
