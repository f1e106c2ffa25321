/*
 * Rebuilds a variable group's variables from the "variables" XML and later translates the export
 * ids in the file into the new variable ids. ImportData creates one new variable per element and
 * fills its attributes, calculation, layout, pick lists and missing values. When an imported code
 * clashes with one already in the group, there are two outcomes. If codes may change, the variable
 * is renamed at once and the old-to-new code is recorded. If not, every clashing code is gathered
 * and one exception is thrown after the loop. PopulateExportIdToVariableIdMappings then matches
 * each element's "id" to a variable by code, falling back to the recorded renames. Renamed
 * variables are therefore found only if ImportData ran earlier on the same instance. GetVariableId
 * reads the resulting map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.VariableGroups
{
    public class VariableDataImport
    {
        /// <summary>
        /// Maps export id to variable id. Only PopulateExportIdToVariableIdMappings fills it.
        /// </summary>
        private readonly IDictionary<string, int> _exportIdToVariableIdMapping = new Dictionary<string, int>();
        /// <summary>
        /// Maps old code to new code for variables renamed while importing. Keys compare
        /// case-insensitively, so a rename recorded for "age" is also found for "AGE".
        /// </summary>
        private readonly IDictionary<string, string> _variableCodeChanges = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Returns the variable id mapped to an export id and throws for any id that
        /// PopulateExportIdToVariableIdMappings has not recorded.
        /// </summary>
        public int GetVariableId(string exportId)
        {
            int variableId;

            if (_exportIdToVariableIdMapping.TryGetValue(exportId, out variableId))
            {
                return variableId;
            }

            throw new Exception("Attempted to get Variable Id for an unknown Export Id: " + exportId);
        }

        /// <summary>
        /// Does nothing when there is no "variables" child. Otherwise every element needs a
        /// non-empty "id" attribute and must resolve to exactly one variable.
        /// </summary>
        public void PopulateExportIdToVariableIdMappings(IList<IVariableExt> variables, XmlElement variableGroupNode)
        {
            var variablesNode = variableGroupNode["variables"];

            if (variablesNode == null)
            {
                return;
            }

            foreach (XmlElement variableNode in variablesNode)
            {
                var id = variableNode.GetAttribute("id");

                if (String.IsNullOrEmpty(id))
                {
                    throw new Exception("Export ID is required for a variable when doing a project import.");
                }

                var code = GetDataExportName(variableNode);

                // The match uses ==, so it is case-sensitive. SingleOrDefault throws if two
                // variables in the list share the code.
                var variable = variables.SingleOrDefault(v => v.Code == code);

                if (variable == null)
                {
                    string newCode;

                    // If no variable has the file's code, that code may have been renamed during
                    // ImportData. In that case the variable is looked up by its new code.
                    if (_variableCodeChanges.TryGetValue(code, out newCode))
                    {
                        variable = variables.SingleOrDefault(v => v.Code == newCode);
                    }
                }

                if (variable == null)
                {
                    throw new Exception("When mapping variable export id to variable id, could not find variable with code: " + code);
                }

                // Add throws if the same export id appears twice in the file.
                _exportIdToVariableIdMapping.Add(id, variable.VariableId);
            }
        }

        /// <summary>
        /// Passes the override and the death-date and discontinuation-date flags to SetAttributes
        /// for every variable. Returns without change when there is no "variables" child.
        /// </summary>
        public void ImportData(VariableGroup variableGroup, bool allowVariableCodesToChange, bool? allowDoubleDataEntryOverride, bool isDeathDateSet, bool isDiscontinuationDateSet, XmlElement variableGroupNode)
        {
            var variablesNode = variableGroupNode["variables"];

            if (variablesNode == null)
            {
                return;
            }

            // A clashing code that may change is renamed as soon as its field is read. Other
            // clashes are collected and reported after the loop, once the whole group is read.
            IList<Variable> variablesWithDuplicateCodes = new List<Variable>();

            foreach (XmlElement variableNode in variablesNode)
            {
                // The new variable is created in the group before its code is checked. A non-null
                // result from IsDataExportNameUnique is treated as a clash with an existing
                // variable.
                var variable = variableGroup.CreateNewVariable();

                var code = GetDataExportName(variableNode);
                var existingVariable = variableGroup.IsDataExportNameUnique(code, default(Identity));

                // A clash that may not be renamed is only recorded here. The variable is still
                // imported in full, so the error can list every clash at once.
                if (existingVariable != null && !allowVariableCodesToChange)
                {
                    variablesWithDuplicateCodes.Add(variable);
                }

                SetAttributes(variable, allowDoubleDataEntryOverride, isDeathDateSet, isDiscontinuationDateSet, variableNode);
                // Renamed before SetNumericCalculation, so the expression is built with the new code.
                if (existingVariable != null && allowVariableCodesToChange)
                {
                    HandleDuplicates(variableGroup, true, new[] { variable });
                }
                SetNumericCalculation(variableGroup, variable, variableNode);
                SetLayout(variable, variableNode);
                SetPickLists(variable, variableNode);
                SetMissingValues(variable, variableNode);
            }

            // The list fills only when renaming is not allowed, so this call throws for any
            // recorded clash. When renaming is allowed, the list is empty and the call returns at
            // once.
            HandleDuplicates(variableGroup, allowVariableCodesToChange, variablesWithDuplicateCodes);
        }

        /// <summary>
        /// Renames each listed variable, or throws an exception listing all of their codes.
        /// </summary>
        private void HandleDuplicates(VariableGroup variableGroup, bool allowVariableCodesToChange, IList<Variable> variablesWithDuplicateCodes)
        {
            if (variablesWithDuplicateCodes.Count == 0)
            {
                return;
            }

            if (allowVariableCodesToChange)
            {
                foreach (var variable in variablesWithDuplicateCodes)
                {
                    // DataExportName still holds the code from the file. That old name becomes the
                    // key for the rename lookup used by PopulateExportIdToVariableIdMappings.
                    var oldDataExportName = variable.DataExportName;

                    variable.Code = variableGroup.GetVariableExportNameForCopy(variable.Code);

                    // Add throws if two imported variables clash on the same old code within one
                    // instance.
                    _variableCodeChanges.Add(oldDataExportName, variable.Code);
                }
            }
            else
            {
                var duplicates = "";

                foreach (var variable in variablesWithDuplicateCodes)
                {
                    // Each code is followed by ", ". For example, AGE and SEX produce "Duplicates:
                    // AGE, SEX, ".
                    duplicates += variable.Code + ", ";
                }

                throw new Exception("All variables must have unique codes for this type of import. Duplicates: " + duplicates);
            }
        }

        /// <summary>
        /// The type is read first because the double-data-entry override depends on it. An override
        /// of true yields true only when the type can be double-data-entered, and false always
        /// yields false. With no override, the file's value is used.
        /// </summary>
        private static void SetAttributes(Variable variable, bool? allowDoubleDataEntryOverride, bool isDeathDateSet, bool isDiscontinuationDateSet, XmlElement variableNode)
        {
            var variableType = VariableType.GetByDescription(variableNode.GetAttribute("type"));
            
            variable.VariableName = variableNode.GetAttribute("name");
            variable.IsActive = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("active"), false);

            if (allowDoubleDataEntryOverride.HasValue)
            {
                variable.AllowDoubleDataEntry = variableType.CanBeDoubleDataEntered() && allowDoubleDataEntryOverride.Value;
            }
            else
            {
                variable.AllowDoubleDataEntry = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("allowDoubleDataEntry"), false);
            }

            variable.DataExportName = GetDataExportName(variableNode);
            variable.DefaultValue = variableNode.GetAttribute("default");
            variable.DataEntryPrompt = variableNode.GetAttribute("dataEntryPrompt");
            // When the group already has a death date, or a discontinuation date on the next line,
            // the imported flag is forced to false whatever the file says.
            variable.IsDeathDate = !isDeathDateSet && ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("deathDate"), false);
            variable.IsDiscontinuationDate = !isDiscontinuationDateSet && ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("discontinuationDate"), false);
            variable.DisplayOrderNew = variableNode.GetAttr<double>("displayOrder");
            variable.IsExportable = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("exportable"), false);
            variable.Help = variableNode.GetAttribute("help");
            variable.Hint = variableNode.GetAttribute("hint");
            variable.IncludeMissingValuesForExpression = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("includeMissingValuesForExpression"), false);
            variable.InputMask = variableNode.GetAttribute("inputMask");
            variable.Instructions = variableNode.GetAttribute("instructions");
            // A missing "length" leaves FieldSize null, and the check at the end rejects that for
            // text variables.
            variable.FieldSize = variableNode.GetAttr<int?>("length");
            variable.MinValue = variableNode.GetAttribute("min");
            variable.MaxValue = variableNode.GetAttribute("max");
            variable.Multiline = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("multiline"), false);
            variable.NumberOfTextLines = variableNode.GetAttr<int?>("numberOfLines");
            variable.PlaceholderText = variableNode.GetAttribute("placeholderText");
            variable.RequiredType = IdConverter.GetRequiredTypeFromText(variableNode.GetAttribute("required"));
            variable.SubjectSearchParameter = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("subjectSearchParameter"), false);
            variable.TrackHistory = ImportExportUtils.GetBooleanFromText(variableNode.GetAttr("trackHistory"), false);
            variable.VariableType = variableType;

            variable.Description = variableNode.GetInnerText("description");
            variable.AnswerControlSuffix = variableNode.GetInnerText("answerControlSuffix");

            // This check runs after every property has been assigned. A text variable without a
            // length aborts the whole import, even though the new variable is already in the
            // group.
            if (variable.VariableType == VariableType.Text && !variable.FieldSize.HasValue)
            {
                throw new Exception("Length is required for variables of type text, but is not set on variable: " + variable.Name);
            }
        }

        /// <summary>
        /// Both passes read the code through this method, so they always match on the same "code"
        /// attribute.
        /// </summary>
        private static string GetDataExportName(XmlElement variableNode)
        {
            return variableNode.GetAttribute("code");
        }

        /// <summary>
        /// Without a "numericCalculation" child, the variable's expression is left as it is.
        /// </summary>
        private static void SetNumericCalculation(VariableGroup variableGroup, Variable variable, XmlElement variableNode)
        {
            var numericCalculationNode = variableNode["numericCalculation"];

            if (numericCalculationNode == null)
            {
                return;
            }

            // Passes the field's current code, which duplicate handling has already renamed if
            // needed.
            var variableExpression = ImportExportUtils.CreateVariableExpressionFromXml(variableGroup.VariableAliasProvider, variable.Code, numericCalculationNode);

            variable.VariableExpression = variableExpression;
        }

        /// <summary>
        /// Without a "layout" child, every layout property keeps its default. Missing attributes
        /// inside it give false for most booleans, but true for IncludeInMatrix and MatrixFormat.
        /// </summary>
        private static void SetLayout(Variable variable, XmlElement variableNode)
        {
            var layoutNode = variableNode["layout"];

            if (layoutNode == null)
            {
                return;
            }

            variable.LayoutTemplateTypeId = (int)IdConverter.GetLayoutTemplateTypeFromText(layoutNode.GetAttribute("type"));

            variable.AnswerWidth = layoutNode.GetAttr<int?>("answerWidth");
            variable.CssClass = layoutNode.GetAttribute("cssClass");
            variable.SmallCssClass = layoutNode.GetAttribute("smallCssClass");
            variable.MediumCssClass = layoutNode.GetAttribute("mediumCssClass");
            variable.LargeCssClass = layoutNode.GetAttribute("largeCssClass");
            variable.ExtraLargeCssClass = layoutNode.GetAttribute("extraLargeCssClass");
            variable.DisplayRequiredFieldIndicator = ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("displayRequiredFieldIndicator"), false);
            variable.IncludeInMatrix = ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("includeInMatrix"), true);
            variable.IndentLevel = layoutNode.GetAttr<int?>("indentLevel");
            variable.LeftColumnWidth = layoutNode.GetAttr<int?>("leftColumnWidth");
            variable.MatrixFormat = ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("matrixFormat"), true);
            variable.NotNumbered = ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("notNumbered"), false);
            variable.PageBreakBefore = ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("pageBreakBefore"), false);
            variable.PageBreakAfter = ImportExportUtils.GetBooleanFromText(layoutNode.GetAttr("pageBreakAfter"), false);
            variable.PromptWidth = layoutNode.GetAttr<int?>("promptWidth");
            variable.RightColumnWidth = layoutNode.GetAttr<int?>("rightColumnWidth");
            variable.LayoutTemplate = layoutNode.GetInnerText("layoutTemplate");
        }

        /// <summary>
        /// Creates one missing value through CreateNewMissingValue for each "missingValue" element,
        /// in document order. Begin and end are read as doubles.
        /// </summary>
        private static void SetMissingValues(Variable variable, XmlElement variableNode)
        {
            var missingValuesNode = variableNode["missingValues"];

            if (missingValuesNode == null)
            {
                return;
            }

            var missingValueNodes = missingValuesNode.SelectNodes("missingValue");

            if (missingValueNodes == null)
            {
                return;
            }

            foreach (XmlElement missingValueNode in missingValueNodes)
            {
                var begin = missingValueNode.GetAttr<double>("begin");
                var end = missingValueNode.GetAttr<double>("end");
                var name = missingValueNode.GetAttribute("name");

                variable.CreateNewMissingValue(begin, end, name);
            }
        }

        /// <summary>
        /// Creates one pick-list element per "pickListElement" child. The result is cast to
        /// VariablePickListElement so DisplayOrder, IsMissingValue and DataEntryOverride can be
        /// set. Display order is read as a non-nullable int, and the missing-value flag defaults to
        /// false.
        /// </summary>
        private static void SetPickLists(Variable variable, XmlElement variableNode)
        {
            var pickListElementsNode = variableNode["pickListElements"];

            if (pickListElementsNode == null)
            {
                return;
            }

            var pickListElementNodes = pickListElementsNode.SelectNodes("pickListElement");

            if (pickListElementNodes == null)
            {
                return;
            }

            foreach (XmlElement pickListElementNode in pickListElementNodes)
            {
                var value = pickListElementNode.GetAttr<double>("value");
                var displayValue = pickListElementNode.GetAttribute("displayName");

                var pickListElement = (VariablePickListElement)variable.CreateNewPickListElement(value, displayValue);
                pickListElement.DisplayOrder = pickListElementNode.GetAttr<int>("displayOrder");
                pickListElement.IsMissingValue = ImportExportUtils.GetBooleanFromText(pickListElementNode.GetAttr("missingValue"), false);
                pickListElement.DataEntryOverride = pickListElementNode.GetInnerText("dataEntryOverride");
            }
        }
    }
}
