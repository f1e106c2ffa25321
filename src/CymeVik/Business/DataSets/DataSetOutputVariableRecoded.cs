/*
 * Wraps a DataSetOutputVariable of the Recoded type together with the stored Variable it recodes,
 * which is loaded on demand using the first input variable's id. One constructor wraps an existing
 * output variable; the other builds a new one from a variable id, with a single input aliased V1
 * and the expression V1. The public helpers then work on the recoded values: finding one whose
 * numeric ranges overlap a given range, listing pick-list elements not yet used, and matching a
 * recoded value within a small tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;
using _VariablePickListElementDataSet=CymeVik.Data.Xsd.VariablePickListElementDataSet;

namespace CymeVik.Business.DataSets
{
    public sealed class DataSetOutputVariableRecoded : DataSetOutputVariableCalculatedRecodedBase
    {
        #region Instance Fields

        /// <summary>
        /// Filled by GetVariableFromDatabase and null until first needed; Clone does not carry it
        /// over.
        /// </summary>
        private Variable _variableObject;

        #endregion

        #region Constructors (Internal)
        internal DataSetOutputVariableRecoded(DataSetOutputVariable outputVariable, int projectId, bool usesOutputIntervals)
            : base(outputVariable, projectId, usesOutputIntervals) { }

        internal DataSetOutputVariableRecoded(int projectId, int variableId, int displayOrder,
            bool usesOutputIntervals) : base(projectId, displayOrder, usesOutputIntervals, OutputVariableType.Recoded)
        {
            // Must run before anything reads Variable, because the getter would fall back to
            // VariableId, and that reads an input variable that is only added below.
            GetVariableFromDatabase(variableId);
            VariableGroupCategory category = (VariableGroupCategory)Variable.CategoryId;
            // Interval-category variables use the data set's intervals; every other category
            // applies none.
            OutputVariable.ApplyIntervalsMethod = category == VariableGroupCategory.Interval ? ApplyIntervalsMethod.DataSetIntervals :
                ApplyIntervalsMethod.DoNotApply;
            OutputVariable.DisplayName = _variableObject.VariableName;
            OutputVariable.Description = _variableObject.Description;
            OutputVariable.Expression = "V1";
            OutputVariable.ScriptLanguage = ScriptLanguage.JavaScript;

            var input = new DataSetInputVariable();
            // Added before its fields are set; the add callback stamps the parent's key and
            // DataSetId on it.
            OutputVariable.DataSetInputVariableList.Add(input);

            input.VariableType = _variableObject.VariableType;
            input.Category = category;

            // Negative ids go to SystemVariableId; zero and positive ids go to VariableId.
            if (variableId < 0)
                input.SystemVariableId = variableId;
            else
                input.VariableId = variableId;

            // This alias is the name the V1 expression set above refers to.
            input.DataSetVariableAlias = "V1";
            input.IsInCalculation = true;
        }

        #endregion

        #region Properties (Public)
        public VariableGroupCategory Category
        {
            // Casts CategoryId of the first input variable with no range check.
            get { return (VariableGroupCategory)OutputVariable.DataSetInputVariableList[0].CategoryId; }
        }

        public Variable Variable
        {
            get
            {
                if (_variableObject == null)
                {
                    // Loads at most once; later reads return the cached object.
                    GetVariableFromDatabase(VariableId);
                }

                return _variableObject;
            }
        }

        public int VariableId
        {
            // A system variable has only SystemVariableId set, so that id is used for one.
            get { return OutputVariable.DataSetInputVariableList[0].VariableId ?? OutputVariable.DataSetInputVariableList[0].SystemVariableId.GetValueOrDefault(); }
        }

        public VariableType VariableType
        {
            get { return Variable.VariableType; }
        }
        #endregion

        #region Methods (Public)
        public void CreateExpressionAndUserDefinedFunction()
        {
            // The script is built from this wrapper's current recodings, so it must be regenerated
            // after they change.
            string script = JsScriptFunctionGenerator.GenerateRecodedVariableScript("recodePickListElement", this);

            OutputVariable.Expression = "recodePickListElement()";
            OutputVariable.UserDefinedFunctions = script;
        }

        public RecodedVariableValue DoesNumericRecodedValueExist(double beginValue, double endValue)
        {
            foreach (RecodedVariableValue value in OutputVariable.RecodedVariableValueList)
            {
                foreach (RecodedVariableValueElement element in value.RecodedVariableValueElementList)
                {
                    // Closed-range overlap test. Existing 10–20 and query 20–30 overlap, since 10
                    // <= 30 and 20 >= 20; query 21–30 does not. The first overlapping value wins.
                    if (element.BeginValue <= endValue && element.EndValue >= beginValue)
                    {
                        return value;
                    }
                }
            }

            return null;
        }

        public List<_VariablePickListElementDataSet.VariablePickListElementRow> GetAvailablePickListElements()
        {
            HashSet<int> pickListElementIds = new HashSet<int>();

            foreach (RecodedVariableValue value in OutputVariable.RecodedVariableValueList)
            {
                foreach (RecodedVariableValueElement element in value.RecodedVariableValueElementList)
                {
                    // An element without a pick-list id counts as id 0.
                    pickListElementIds.Add(element.VariablePickListElementId.GetValueOrDefault());
                }
            }

            List<_VariablePickListElementDataSet.VariablePickListElementRow> availableElements
                = new List<_VariablePickListElementDataSet.VariablePickListElementRow>();

            // Keeps table order and drops elements already used by any recoding.
            foreach (_VariablePickListElementDataSet.VariablePickListElementRow element in Variable.VariablePickListElementTable)
            {
                if (!pickListElementIds.Contains(element.VariablePickListElementId))
                {
                    availableElements.Add(element);
                }
            }

            return availableElements;
        }

        public VariablePickListElement GetPickListElement(int pickListElementId)
        {
            foreach (VariablePickListElement element in Variable.PickListElements)
            {
                if (element.PickListElementId == pickListElementId)
                {
                    return element;
                }
            }

            return null;
        }

        public RecodedVariableValue GetRecodedVariableValueByValue(double recodedVariableValue)
        {
            return OutputVariable.RecodedVariableValueList.FirstOrDefault
                (r => Math.Abs(r.RecodedVariableValueMember - recodedVariableValue) < 0.0001);
        }

        internal DataSetOutputVariableRecoded Clone()
        {
            // Wraps a deep copy of the output variable; the clone loads its Variable again on
            // first use.
            return new DataSetOutputVariableRecoded(OutputVariable.Clone(), _projectId, UsesOutputIntervals);
        }
        #endregion

        #region Methods (Private)

        /// <summary>
        /// Left empty, so this hook makes no adjustment for the recoded type.
        /// </summary>
        protected override void AdjustCalculatedVariableType()
        {
        }

        private void GetVariableFromDatabase(int variableId)
        {
            if (_variableObject == null)
            {
                // Fetches only when nothing is cached yet.
                _variableObject = VariableManager.SelectCurrentWithChildData(Int32.MinValue, variableId);

                // A missing row throws rather than leaving the cache null, so the Variable
                // property never returns null.
                if (_variableObject == null)
                {
                    string variableIdMessage = String.Format("This variable no longer exists. VariableId: {0}", variableId);
                    var error = ErrorDefinition.General.UnexpectedError.ToError(variableIdMessage);
                    var message = new ValidationMessage("Concurrency.VariableDoesNotExist");

                    throw new CymeVikException(variableIdMessage, error, message);
                }
            }
        }
        #endregion
    }
}
