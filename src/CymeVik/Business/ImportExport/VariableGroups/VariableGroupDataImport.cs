/*
 * Rebuilds a variable group from a "variableGroup" XML element and saves it. ImportData runs fixed
 * steps: build the group with owner, project and category, read its attributes, dependency
 * expression and layout, import its variables through the supplied importer, clear cached
 * expression data, save through VariableGroupManager, and publish when the project uses
 * versioning. The options can override the file's category and double-data-entry flag. The
 * constructor's values stay fixed, so one instance imports any number of groups with the same
 * settings.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.VariableGroups
{
    public class VariableGroupDataImport
    {

        /// <summary>
        /// This flag and the two date flags below are passed unchanged to the variable importer for
        /// every group.
        /// </summary>
        private readonly bool _allowVariableCodesToChange;
        private readonly bool _isDeathDateSet;
        private readonly bool _isDiscontinuationDateSet;

        /// <summary>
        /// Carries the user, customer and project ids, the versioning flag and the optional
        /// category and double-data-entry overrides.
        /// </summary>
        private readonly VariableGroupImportOptions _options;


        public VariableGroupDataImport(VariableGroupImportOptions options, bool allowVariableCodesToChange, bool isDeathDateSet, bool isDiscontinuationDateSet)
        {
            _options = options;
            _allowVariableCodesToChange = allowVariableCodesToChange;
            _isDeathDateSet = isDeathDateSet;
            _isDiscontinuationDateSet = isDiscontinuationDateSet;
        }


        /// <summary>
        /// Expressions are reset only after the variables are imported, because the reset loops
        /// over those variables; the save must come before publishing, since Publish needs
        /// LastUpdateDate to hold a value.
        /// </summary>
        public VariableGroup ImportData(XmlElement variableGroupNode, VariableDataImport variableImporter)
        {
            VariableGroup variableGroup = CreateVariableGroup(variableGroupNode);

            SetAttributes(variableGroup, variableGroupNode);

            SetDependency(variableGroup, variableGroupNode);

            AddLayoutNode(variableGroup, variableGroupNode);

            variableImporter.ImportData(variableGroup, _allowVariableCodesToChange, _options.AllowDoubleDataEntryOverride, _isDeathDateSet, _isDiscontinuationDateSet, variableGroupNode);

            ResetDependencyAndNumericCalculations(variableGroup);

            // Saves the group with no requiredness changes reported.
            VariableGroupManager.UpdateDataAndRecreateVariableGroup(variableGroup, VariableGroupRequirednessChanges.None);

            // check to see if the project uses versioning or not
            if (_options.ProjectId.HasValue)
            {
                // Publishing happens only when ProjectId has a value and ProjectUsesVersioning is
                // true; a null versioning flag is treated the same as false.
                if (_options.ProjectUsesVersioning.HasValue)
                {
                    if (_options.ProjectUsesVersioning.Value)
                    {
                        VariableGroupManager.Publish(_options.UserId, variableGroup.VariableGroupIdentity, "IMPORT", variableGroup.LastUpdateDate.Value);
                    }
                }
            }

            return variableGroup;
        }


        /// <summary>
        /// Resets the Variable Group Expression and Variable Numeric Calculations
        /// so that they are recalculated at database save.
        /// </summary>
        /// <param name="variableGroup">VariableGroup</param>
        private static void ResetDependencyAndNumericCalculations(VariableGroup variableGroup)
        {
            // dependency
            if (variableGroup.VariableGroupExpression != null)
            {
                // Clearing both the dependent variable list and the consolidated and executable
                // forms leaves only the imported expression itself.
                variableGroup.VariableGroupExpression.DependentVariables = null;
                variableGroup.NullOutConsolidatedAndExecutableExpressions();
            }

            // numeric calculations
            foreach (Variable v in variableGroup.Variables)
            {
                // Only numeric calculation variables are reset; expressions on other variable
                // types keep what the variable importer set.
                if (v.VariableType == VariableType.NumericCalculation)
                {
                    if (v.VariableExpression != null)
                    {
                        v.VariableExpression.DependentVariables = null;
                        v.NullOutConsolidatedAndExecutableExpressions();
                    }
                }
            }
        }


        /// <summary>
        /// Without a dependency element the group keeps whatever expression its constructor gave
        /// it. The expression is built with the group's own alias provider, so variable references
        /// resolve against this group.
        /// </summary>
        private static void SetDependency(VariableGroup variableGroup, XmlElement variableGroupNode)
        {
            var dependencyNode = variableGroupNode["dependency"];

            if (dependencyNode == null) return;

            var expression = ImportExportUtils.CreateVariableExpressionFromXml(
                variableGroup.VariableAliasProvider, null, dependencyNode);

            variableGroup.VariableGroupExpression = expression;
        }
        

        /// <summary>
        /// Reads back what VariableGroupDataExport.AddLayoutNode wrote. The layout element is used
        /// without a null check, so it must be present.
        /// </summary>
        private static void AddLayoutNode(VariableGroup variableGroup, XmlElement variableGroupNode)
        {
            var layoutNode = variableGroupNode["layout"];

            // The layout type enum is stored through its integer id.
            variableGroup.LayoutTemplateTypeId = (int)IdConverter.GetLayoutTemplateTypeFromText(layoutNode.GetAttribute("type"));
            variableGroup.HasPageBreakBefore =ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("addPageBreakBefore"), false);
            variableGroup.IsNameDisplayed = ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("isNameDisplayed"), false);
            variableGroup.DisplayVariableNumbers = ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("displayVariableNumbers"), false);
            variableGroup.DisplayRequiredFieldIndicators = ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("displayRequiredFieldIndicators"), false);
            // Left and right widths stay nullable, while answer and prompt widths are read as
            // plain ints, matching the types the exporter wrote.
            variableGroup.DefaultLeftColumnWidth = layoutNode.GetAttr<int?>("defaultLeftColumnWidth");
            variableGroup.DefaultRightColumnWidth = layoutNode.GetAttr<int?>("defaultRightColumnWidth");
            variableGroup.DefaultAnswerWidth = layoutNode.GetAttr<int>("defaultAnswerWidth");
            variableGroup.DefaultPromptWidth = layoutNode.GetAttr<int>("defaultPromptWidth");
            variableGroup.CssClass = layoutNode.GetAttr("cssClass");
            variableGroup.Layout = layoutNode.GetInnerText("layout");

            // only import these nodes if it is a user-defined layout
            if (variableGroup.LayoutTemplateType == Variables.LayoutTemplateType.UserDefined)
            {
                // These template parts are read only for a user-defined layout, mirroring the
                // export, which writes them only in that case.
                variableGroup.LayoutTemplateHeader = layoutNode.GetInnerText("layoutTemplateHeader");
                variableGroup.LayoutTemplate = layoutNode.GetInnerText("layoutTemplate");
                variableGroup.LayoutTemplateFooter = layoutNode.GetInnerText("layoutTemplateFooter");
                variableGroup.LayoutTemplateOverrideHeader = layoutNode.GetInnerText("layoutTemplateOverrideHeader");
                variableGroup.LayoutTemplateOverrideFooter = layoutNode.GetInnerText("layoutTemplateOverrideFooter");
            }
            
        }

        /// <summary>
        /// The category is not read here; CreateVariableGroup already chose it.
        /// </summary>
        private void SetAttributes(VariableGroup variableGroup, XmlElement variableGroupNode)
        {
            variableGroup.VariableGroupName = variableGroupNode.GetAttr("name");
            variableGroup.IsActive = ImportExportUtils.GetBooleanFromText(variableGroupNode.GetAttr("active"), false);
            // A non-null override wins over the file: an override of false gives false even when
            // the file says true.
            variableGroup.AllowDoubleDataEntry = _options.AllowDoubleDataEntryOverride ?? ImportExportUtils.GetBooleanFromText(variableGroupNode.GetAttr("allowDoubleDataEntry"), false);
            variableGroup.AllowOtherProjectsToCopy = ImportExportUtils.GetBooleanFromText(variableGroupNode.GetAttr("allowOtherProjectsToCopy"), false);
            variableGroup.AllowSubjectsToEnterData = ImportExportUtils.GetBooleanFromText(variableGroupNode.GetAttr("allowSubjectsToEnterData"), false);
            variableGroup.DisplayOrder = variableGroupNode.GetAttr<int>("displayOrder");
            variableGroup.IsElectronicSignatureRequired = ImportExportUtils.GetBooleanFromText(variableGroupNode.GetAttr("requireElectronicSignature"), false);
            variableGroup.Description = variableGroupNode.GetInnerText("description");
        }
        
        /// <summary>
        /// Example: with AllowDoubleDataEntryOverride null, ade is false for the constructor, but
        /// SetAttributes later sets AllowDoubleDataEntry from the file. A null
        /// ProjectUsesVersioning likewise gives hasVersion false.
        /// </summary>
        private VariableGroup CreateVariableGroup(XmlElement variableGroupNode)
        {
            var category = (_options.CategoryOverride != null) ? ((VariableGroupCategory)_options.CategoryOverride)  : IdConverter.GetCategoryFromText(variableGroupNode.GetAttribute("category"));
            
            var ade = _options.AllowDoubleDataEntryOverride != null && (bool) _options.AllowDoubleDataEntryOverride;
            var hasVersion = _options.ProjectUsesVersioning != null && (bool) _options.ProjectUsesVersioning;

            return new VariableGroup(_options.UserId, _options.CustomerId, _options.ProjectId, ade, hasVersion, category);
        }


    }
}
