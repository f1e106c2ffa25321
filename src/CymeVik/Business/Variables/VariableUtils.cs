/*
 * Static helpers for variables and variable groups. One group rewrites trailing numbers in names.
 * ApplyNumericSuffixChange finds whole-word, case-insensitive occurrences of a name in text and
 * passes each to ReplaceNumericSuffix, using the suffix that GetNumericSuffixIncludingSpace takes
 * from the new name; SplitNumericSuffixFromName splits a name with a regular expression instead.
 * Another group reorders variable group rows: ResetAllVariableGroupsDisplayOrder sorts with
 * CompareVariableGroupRows, which reads orders through GetDisplayOrderNew, then renumbers the
 * rows. The rest format date min, max and default values, make copy names unique, recognise system
 * group ids, and copy a Variable into a DataEntryVariableDefinition.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
    public static class VariableUtils
    {
        /// <summary>
        ///     Wherever text contains originalName as a whole word, change only
        ///     its ending number (and spaces) to the ending number of newName
        ///     (changing "Hr3" to "Hr5" if newName is "Var5").
        ///     Occurrences inside longer words are left unchanged
        ///     (thus "drinking = newVarHr3" remains unchanged even though
        ///     it also contains "Hr3").
        /// </summary>
        /// <param name="text">expression, question text, or other text</param>
        /// <param name="originalName">old variable name to be substituted</param>
        /// <param name="newName">new variable name supplying the numeric suffix</param>
        public static string ApplyNumericSuffixChange(string text,
            string originalName, string newName)
        {
            // Null, empty or whitespace in any argument returns text unchanged, including null
            // text.
            if (string.IsNullOrWhiteSpace(text) || string.IsNullOrWhiteSpace(originalName) ||
                string.IsNullOrWhiteSpace(newName))
            {
                return text;
            }

            // originalName goes into the pattern as it stands, so it is read as regular expression
            // syntax; \b needs a change between word and non-word characters on each side of the
            // match.
            var regexSearch = new Regex("\\b(" + originalName + ")\\b", RegexOptions.IgnoreCase);

            text = regexSearch.Replace(text, match =>
            {
                // The matched text keeps its own casing. With text "if hr3 > 1", originalName
                // "Hr3" and newName "Var5", the match "hr3" becomes ReplaceNumericSuffix("hr3",
                // "5") = "hr5". If newName has no trailing number, the suffix is empty and "hr3"
                // becomes "hr".
                string varNameToMatchSuffix = match.Groups[1].Value;

                string newNumericSuffix = GetNumericSuffixIncludingSpace(newName);

                return ReplaceNumericSuffix(varNameToMatchSuffix, newNumericSuffix);
            });

            return text;
        }

        public static int CompareVariableGroupRows(CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow row1,
            CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow row2)
        {
            //  compare the new order
            var comparison = GetDisplayOrderNew(row1).CompareTo(GetDisplayOrderNew(row2));
            // Rows are ordered first by their effective order: DisplayOrderNew when set, otherwise
            // DisplayOrder.
            if (comparison != 0)
            {
                return comparison;
            }

            // if the new order is the same, try to be stable and keep the original order.
            if (Math.Abs(GetDisplayOrderNew(row1) - row1.DisplayOrder) < 0.0001 &&
                Math.Abs(GetDisplayOrderNew(row2) - row2.DisplayOrder) > 0.0001)
            {
                // On a tie, a row whose effective order equals its old DisplayOrder (unmoved)
                // sorts after one whose order changed. Example: A has DisplayOrder 3 and no new
                // order, and B moved from 5 to new order 3. Both give 3, A counts as unmoved and B
                // as moved, so A returns 1 and B goes first.
                return 1;
            }

            if (Math.Abs(GetDisplayOrderNew(row1) - row1.DisplayOrder) > 0.0001 &&
                Math.Abs(row2.DisplayOrder - GetDisplayOrderNew(row2)) < 0.0001)
            {
                // The mirror case: row1 moved and row2 did not, so row1 sorts first; differences
                // within 0.0001 count as unchanged.
                return -1;
            }

            // When both rows moved or neither did, the old DisplayOrder decides, which gives
            // List.Sort, an unstable sort, a fixed answer for rows with different old orders.
            return row1.DisplayOrder.CompareTo(row2.DisplayOrder);
        }

        public static string FormatMinMaxDefault(IVariable variable, string value)
        {
            // no value; no need to convert it.
            if (string.IsNullOrEmpty(value) || variable.VariableType != VariableType.Date)
            {
                // An empty value returns before variable is touched, so variable may be null in
                // that case; only Date variables are converted, and other types come back as
                // given.
                return value;
            }

            return DateUtils.ConvertNeutralDateToCurrentCulture(value);
        }

        internal static string GetNumericSuffixIncludingSpace(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }

            // Walks back from the last character while it is a digit or a space; char.IsNumber
            // also accepts other Unicode numeric characters.
            var characterIndex = text.Length - 1;
            for (; characterIndex >= 0; characterIndex--)
            {
                if ((!char.IsNumber(text[characterIndex])) &&
                    text[characterIndex] != ' ')
                {
                    break;
                }
            }

            // Returns everything after the last other character: "Var 12" gives " 12", "Var5"
            // gives "5", and "Name" gives an empty string. An all-digit "123" is returned whole
            // because characterIndex ends at -1.
            return text.Substring(characterIndex + 1, text.Length - characterIndex - 1);
        }

        public static string GetVariableGroupNameForCopy(int customerId, string copiedName,
            SqlContext context, Func<int, string, SqlContext, bool> doesNameExist)
        {
            // The predicate is true when doesNameExist reports no group with the candidate name
            // for this customer; the copied name and context pass straight to
            // EntityUtils.MakeValueUnique.
            return EntityUtils.MakeValueUnique(copiedName, false,
                context, (value, sqlContext) => !doesNameExist(customerId, value, sqlContext));
        }

        public static bool IsSystemVariableGroup(int variableGroupId)
        {
            // Only these three ids count as system groups; any other id, positive or negative,
            // returns false.
            return variableGroupId switch
            {
                -200 => true,
                -150 => true,
                -100 => true,
                _ => false
            };
        }

        internal static string ReplaceNumericSuffix(string text, string newNumericSuffix)
        {
            if (string.IsNullOrEmpty(text))
            {
                // Null or empty text becomes the new suffix alone.
                return newNumericSuffix;
            }

            // This is the same backward scan as GetNumericSuffixIncludingSpace, so trailing spaces
            // are replaced along with the digits.
            var characterIndex = text.Length - 1;
            for (; characterIndex >= 0; characterIndex--)
            {
                if ((!char.IsNumber(text[characterIndex])) &&
                    text[characterIndex] != ' ')
                {
                    break;
                }
            }

            var preSuffix = text.Substring(0, characterIndex + 1);
            // Examples: ("Hr 3", "7") gives "Hr7", ("Hr", "7") gives "Hr7", and an all-digit "12"
            // with "5" gives "5".
            return preSuffix + newNumericSuffix;
        }

        /// <summary>
        /// ResetAllVariableGroupsDisplayOrder
        /// By expliclt reseting the variable group display order. I had problems
        /// just calling sort. The old display order was not saved to the new.
        /// </summary>
        public static void ResetAllVariableGroupsDisplayOrder(
			List<CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow> variableGroupList)
		{
			// sort on original display order and new display order.
			variableGroupList.Sort(CompareVariableGroupRows);

			// Renumbers from 1 in sorted order and writes the same number to both DisplayOrder and
			// DisplayOrderNew, so after the call every row reads as unmoved to
			// CompareVariableGroupRows. Rows are changed in place, and an empty list is left as it
			// is.
			for (var i = 0; i < variableGroupList.Count; i++)
			{
				var variableGroupRow = variableGroupList[i];
				variableGroupRow.DisplayOrder = i + 1;
				variableGroupRow.DisplayOrderNew = i + 1;
			}
		}

        // match names that end in a number (such as "VarName1")
        private static readonly Regex MatchNumericSuffix = new Regex(@"^(.*\D)(\d*)$", RegexOptions.IgnoreCase);

        /// <summary>
        ///     Separate variable name into 2 parts.
        ///     1. variable name without any terminating number
        ///     2. terminating number (such as "23") from the end of the variable name.
        /// </summary>
        public static void SplitNumericSuffixFromName(string name, out string prefix, out string suffix)
        {
            if (string.IsNullOrEmpty(name))
            {
                prefix = "";
                suffix = "";
                return;
            }

            // The pattern needs a non-digit before the trailing digits: "VarName23" splits into
            // "VarName" and "23", and "Var" into "Var" and an empty suffix. Unlike the scanning
            // helpers, spaces are not part of the suffix, so "Var 5" gives "Var " and "5".
            var match = MatchNumericSuffix.Match(name);
            prefix = match.Groups[1].Value;
            suffix = match.Groups[2].Value;

            // An all-digit name such as "123" has no non-digit, so the match fails, both groups
            // are empty, and the whole name becomes the prefix with an empty suffix.
            if (string.IsNullOrEmpty(prefix))
            {
                // nothing stays the same as everything (if no numeric)
                prefix = name;
            }
        }

        public static DataEntryVariableDefinition ConvertToDataEntryVariable(this Variable variable)
        {
            // Extension method that copies values field by field into a new definition; Revision
            // comes from VariableVersion, and DecimalPoints is cast to int?.
            var variableDefinition = new DataEntryVariableDefinition();
            variableDefinition.VariableId = variable.VariableId;
            variableDefinition.VariableIdentity = variable.VariableIdentity;
            variableDefinition.Revision = variable.VariableVersion;

            variableDefinition.AllowDoubleDataEntry = variable.AllowDoubleDataEntry;
            variableDefinition.AnswerControlSuffix = variable.AnswerControlSuffix;
            variableDefinition.AnswerWidth = variable.AnswerWidth;
            variableDefinition.Code = variable.Code;
            variableDefinition.CssClass = variable.CssClass;
            variableDefinition.DataEntryPrompt = variable.DataEntryPrompt;
            variableDefinition.DecimalPoints = (int?) variable.DecimalPoints;
            variableDefinition.DefaultValue = variable.DefaultValue;
            variableDefinition.Description = variable.Description;
            variableDefinition.DisplayOrder = variable.DisplayOrder;
            variableDefinition.DisplayRequiredFieldIndicator = variable.DisplayRequiredFieldIndicator;
            // Always false for definitions built here.
            variableDefinition.External = false;
            variableDefinition.ExtraLargeCssClass = variable.ExtraLargeCssClass;
            variableDefinition.FieldSize = variable.FieldSize;
            variableDefinition.Help = variable.Help;
            variableDefinition.Hint = variable.Hint;
            variableDefinition.IncludeInMatrix = variable.IncludeInMatrix;
            variableDefinition.IncludeMissingValuesForExpression = variable.IncludeMissingValuesForExpression;
            variableDefinition.IndentLevel = variable.IndentLevel;
            variableDefinition.InputMask = variable.InputMask;
            variableDefinition.Instructions = variable.Instructions;
            variableDefinition.IsActive = variable.IsActive;
            variableDefinition.IsDeathDate = variable.IsDeathDate;
            variableDefinition.IsDiscontinuationDate = variable.IsDiscontinuationDate;
            variableDefinition.IsExportable = variable.IsExportable;
            variableDefinition.LargeCssClass = variable.LargeCssClass;
            variableDefinition.LayoutTemplateTypeId = variable.LayoutTemplateTypeId;
            variableDefinition.LayoutTemplate = variable.LayoutTemplate;
            variableDefinition.LeftColumnWidth = variable.LeftColumnWidth;
            variableDefinition.MatrixFormat = variable.MatrixFormat;
            variableDefinition.MaxValue = variable.MaxValue;
            variableDefinition.MediumCssClass = variable.MediumCssClass;
            variableDefinition.MinValue = variable.MinValue;
            variableDefinition.Multiline = variable.Multiline;
            variableDefinition.NotNumbered = variable.NotNumbered;
            variableDefinition.NumberOfTextLines = variable.NumberOfTextLines;
            variableDefinition.PageBreakBefore = variable.PageBreakBefore;
            variableDefinition.PageBreakAfter = variable.PageBreakAfter;
            variableDefinition.PlaceholderText = variable.PlaceholderText;
            variableDefinition.PromptWidth = variable.PromptWidth;
            variableDefinition.RequiredType = variable.RequiredType;
            variableDefinition.RightColumnWidth = variable.RightColumnWidth;
            variableDefinition.SmallCssClass = variable.SmallCssClass;
            variableDefinition.SubjectSearchParameter = variable.SubjectSearchParameter;
            variableDefinition.TrackHistory = variable.TrackHistory;
            variableDefinition.VariableGroupIdentity = variable.VariableGroupIdentity;
            variableDefinition.VariableGroupId = variable.VariableGroupId;
            variableDefinition.VariableName = variable.VariableName;
            variableDefinition.VariableType = variable.VariableType;

            // Pick lists are copied in the order PickListElements yields them; VariableIdentity is
            // cast from the int VariableId, which VariablePickListElement reads from its identity
            // column.
            foreach (var pickList in variable.PickListElements)
            {
                var def = new DataEntryVariablePickListDefinition();
                def.VariablePickListElementId = pickList.PickListElementId;
                def.VariablePickListElementIdentity = pickList.PickListElementIdentity;
                def.VariableIdentity = (Identity)pickList.VariableId;
                def.VariableId = pickList.VariableId;
                def.DisplayName = pickList.DisplayName;
                def.DataEntryOverride = pickList.DataEntryOverride;
                def.DisplayOrder = pickList.DisplayOrder;
                def.IsMissingValue = pickList.IsMissingValue;
                def.VariablePickListElementValue = pickList.PickListElementValue;

                variableDefinition.PickLists.Add(def);
            }

            foreach (var missingValue in variable.MissingValues)
            {
                var def = new DataEntryVariableMissingValueDefinition();
                def.VariableId = missingValue.VariableId;
                def.VariableIdentity = (Identity)missingValue.VariableId;
                def.DisplayName = missingValue.DisplayName;
                // Missing values get DisplayOrder 0 rather than an order of their own, and
                // VariableIdentity is cast from VariableId, which VariableMissingValue returns
                // from VariableIdentity.
                def.DisplayOrder = 0;
                def.MissingValueBegin = missingValue.BeginValue;
                def.MissingValueEnd = missingValue.EndValue;
                def.MissingValueEnd = missingValue.EndValue;
                variableDefinition.MissingValues.Add(def);
            }

            return variableDefinition;
        }

        private static double GetDisplayOrderNew(
			CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow row)
		{
			// IsDisplayOrderNewNull is checked first so that a DBNull column is never read through
			// the typed property; a row with no new order falls back to DisplayOrder.
			if (!row.IsDisplayOrderNewNull())
			{
				return row.DisplayOrderNew;
			}

			return row.DisplayOrder;
		}
    }
}
