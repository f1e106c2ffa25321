/*
 * Holds one variable group with its variables, display settings and optional compiled group
 * expression, ready for data entry. The short constructor sets only the base group fields and
 * leaves the variables empty, so they can be added later through AddVariableToDictionary. The row
 * constructor builds everything from a VariableGroupRow and its VariableDataEntryDataSet: it
 * creates each variable of the group and turns null text columns into empty strings. Variables are
 * keyed by VariableId, so GetVariable is a direct lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
    public class VariableGroupExtImpl : VariableGroupImpl, IVariableGroupExt
    {
        /// <summary>
        /// Keyed by VariableId. Dictionary.Add throws ArgumentException on a repeated id, both in
        /// the row constructor and in AddVariableToDictionary.
        /// </summary>
        private IDictionary<int, IVariableExt> _variables = new Dictionary<int, IVariableExt>();

        public VariableExpression ConsolidatedVariableGroupExpression { get; set; }

        public string CssClass { get; }

        public int DefaultAnswerWidth { get; }

        public int DefaultPromptWidth { get; }

        public bool DisplayVariableNumbers { get; }

        public bool IsNameDisplayed { get; }

        public string Layout { get; }

        public string LayoutTemplate { get; }

        public string LayoutTemplateFooter { get; }

        public string LayoutTemplateHeader { get; }

        public int LayoutTemplateTypeId { get; }

        public string LayoutTemplateOverrideFooter { get; }

        public string LayoutTemplateOverrideHeader { get; }

        public LayoutTemplateType LayoutTemplateType { get; }

        public int? DefaultLeftColumnWidth { get; }

        public int? DefaultRightColumnWidth { get; }

        public bool DisplayRequiredFieldIndicators { get; }

        /// <summary>
        /// Builds a new list on every read, so changing the list does not change the group. No sort
        /// is applied; the order is whatever the dictionary enumerates.
        /// </summary>
        public IList<IVariableExt> Variables => _variables.Values.ToList();

        /// <summary>
        /// Leaves every display setting at its type default (null strings, zero widths, false
        /// flags) and the expression null. The base is told that copying to other projects is not
        /// allowed.
        /// </summary>
        public VariableGroupExtImpl(int variableGroupId, Common.Core.DataTypes.Identity variableGroupIdentity, string variableGroupName, string description, VariableGroupCategory category, int displayOrder, bool isActive)
            : base(variableGroupId, variableGroupIdentity, variableGroupName, description, category, displayOrder, isActive, false)
        {
        }

        /// <summary>
        /// For use while generating a variable group reference
        /// </summary>
        public VariableGroupExtImpl(VariableDataEntryDataSet.VariableGroupRow variableGroupRow, VariableDataEntryDataSet dataSet)
            : base(variableGroupRow)
        {
            // Scans every variable row in the data set and keeps only those of this group. Each
            // VariableExtImpl also gets the whole data set so it can read its own child rows.
            foreach (var variableRow in dataSet.Variable)
            {
                if (variableRow.VariableGroupId == variableGroupRow.VariableGroupId)
                {
                    VariableExtImpl variable = new VariableExtImpl(variableRow, dataSet);
                    _variables.Add(variable.VariableId, variable);
                }
            }

            // Null text columns become empty strings, so these settings are never null when built
            // from a row.
            this.CssClass = variableGroupRow.IsCssClassNull() ? "" : variableGroupRow.CssClass;
            this.DefaultAnswerWidth = variableGroupRow.DefaultAnswerWidth;
            this.DefaultPromptWidth = variableGroupRow.DefaultPromptWidth;
            this.DisplayVariableNumbers = variableGroupRow.DisplayVariableNumbers;
            this.IsNameDisplayed = variableGroupRow.IsNameDisplayed;
            this.Layout = variableGroupRow.IsLayoutNull() ? "" : variableGroupRow.Layout;
            this.LayoutTemplate = variableGroupRow.IsLayoutTemplateNull() ? "" : variableGroupRow.LayoutTemplate;
            this.LayoutTemplateFooter = variableGroupRow.IsLayoutTemplateFooterNull() ? "" : variableGroupRow.LayoutTemplateFooter;
            this.LayoutTemplateHeader = variableGroupRow.IsLayoutTemplateHeaderNull() ? "" : variableGroupRow.LayoutTemplateHeader;
            this.LayoutTemplateTypeId = variableGroupRow.LayoutTemplateTypeId;
            // A plain cast with no range check: an id with no matching enum member still yields a
            // LayoutTemplateType holding that number.
            this.LayoutTemplateType = (LayoutTemplateType)variableGroupRow.LayoutTemplateTypeId;
            this.LayoutTemplateOverrideFooter = variableGroupRow.IsLayoutTemplateOverrideFooterNull() ? "" : variableGroupRow.LayoutTemplateOverrideFooter;
            this.LayoutTemplateOverrideHeader = variableGroupRow.IsLayoutTemplateOverrideHeaderNull() ? "" : variableGroupRow.LayoutTemplateOverrideHeader;
            // The column widths stay null when the column is null, unlike the text settings, so
            // "not set" stays distinct from zero.
            this.DefaultLeftColumnWidth = variableGroupRow.IsDefaultLeftColumnWidthNull() ? (int?)null : variableGroupRow.DefaultLeftColumnWidth;
            this.DefaultRightColumnWidth = variableGroupRow.IsDefaultRightColumnWidthNull() ? (int?)null : variableGroupRow.DefaultRightColumnWidth;
            this.DisplayRequiredFieldIndicators = variableGroupRow.DisplayRequiredFieldIndicators;
            // A null or empty expression leaves ConsolidatedVariableGroupExpression null.
            // Otherwise the expression is compiled with the group's dependent variables and
            // user-defined functions.
            string execExp = variableGroupRow.IsExpressionNull() ? "" : variableGroupRow.Expression;
            VariableExpression consolidatedExpression = null;
            if (!StringUtils.IsEmpty(execExp))
            {
                // The dependent variables for this group's expression are looked up in the same
                // data set that supplied the variables.
                var vars = VariableDataEntryDataSetUtils.GetVariableGroupExpressionDependentVariables(variableGroupRow.VariableGroupId, dataSet);
                string userDefinedFunctions = variableGroupRow.IsUserDefinedFunctionsNull() ? "" : variableGroupRow.UserDefinedFunctions;
                // A null ExpressionHasAssignments column counts as false.
                bool expressionHasAssignments = !variableGroupRow.IsExpressionHasAssignmentsNull() && variableGroupRow.ExpressionHasAssignments;

                consolidatedExpression = VariableExpression.CreateFromExecutableExpression(vars, execExp, userDefinedFunctions, expressionHasAssignments);
            }
            this.ConsolidatedVariableGroupExpression = consolidatedExpression;
        }

        /// <summary>
        /// Formats as "(id:identity) - name". For example, id 12 and name Vitals give "(12:" plus
        /// the identity's own string form plus ") - Vitals".
        /// </summary>
        public override string ToString()
        {
            return String.Format("({0}:{1}) - {2}", VariableGroupId, VariableGroupIdentity, VariableGroupName);
        }

        /// <summary>
        /// VariableGroupManager uses this to attach variables that were loaded apart from their
        /// group.
        /// </summary>
        public void AddVariableToDictionary(IVariableExt variable)
        {
            // Recreates the dictionary if it is null before adding. A second variable with the
            // same VariableId still throws.
            if (_variables == null)
                _variables = new Dictionary<int, IVariableExt>();
            _variables.Add(variable.VariableId, variable);
        }

        public IVariableExt GetVariable(int variableId)
        {
            // Uses the indexer, so an unknown id throws KeyNotFoundException rather than returning
            // null.
            return _variables[variableId];
        }
    }
}
