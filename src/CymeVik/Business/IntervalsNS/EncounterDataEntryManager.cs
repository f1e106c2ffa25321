using System;
using System.Collections.Generic;
using CymeVik.Business.Documents;
using CymeVik.Business.Variables;
using CymeVik.Data.Core;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.IntervalsNS
{
    [Obsolete("Move methods to IVariableValueProcessingService")]
    public static class EncounterDataEntryManager
    {
        #region Select, no Preform

        /// <summary>
        /// Select for subject add.
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="projectId"></param>
        /// <param name="subjectId"></param>
        /// <param name="intervalId"></param>
        /// <param name="isForDoubleDataEntry"></param>
        /// <returns></returns>
        public static EncounterHolder SelectDataForAdd(int customerId, int projectId, int subjectId, int intervalId, bool isForDoubleDataEntry)
        {
            EncounterHolder encounter;

            // The encounter load and the interval data share one context, so both reads use the
            // same connection.
            using (SqlContext context = new SqlContext())
            {
                encounter = EncounterFacade.SelectDataForAdd(
                    projectId,
                    intervalId,
                    subjectId,
                    isForDoubleDataEntry,
                    context);

                IntervalManager.PopulateEncounterHolderWithIntervalData(
                    customerId,
                    projectId,
                    subjectId,
                    intervalId,
                    encounter,
                    context);
            }

            // Runs after the context is disposed; the expression rebuild makes its own database
            // calls.
            RecreateExecutableExpressionsIfNeeded(customerId, intervalId, encounter.DataEntryDataSet);
            return encounter;
        }

        /// <summary>
        /// Select for encounter Edit.  Populates interval data only when populateBaselineDate is set.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="customerId"></param>
        /// <param name="encounterId"></param>
        /// <param name="populateBaselineDate"></param>
        /// <param name="isForDoubleDataEntry"></param>
        /// <returns></returns>
        public static EncounterHolder SelectDataForUpdate(int? userId, int customerId, int encounterId, bool populateBaselineDate, bool isForDoubleDataEntry)
        {
            EncounterHolder encounter = EncounterFacade.SelectDataForUpdate(userId, encounterId, isForDoubleDataEntry);
            int projectId = encounter.ProjectId;
            int intervalId = encounter.IntervalId;

            // Interval data is loaded only when asked for; otherwise the holder keeps only what
            // the encounter select returned.
            if (populateBaselineDate)
            {
                // Assumes the selected data set has at least one encounter row; an empty result
                // throws here.
                int subjectId = encounter.EncounterDataSet.Encounter[0].SubjectId;

                IntervalManager.PopulateEncounterHolderWithIntervalData(
                    customerId,
                    projectId,
                    subjectId,
                    intervalId,
                    encounter,
                    null);
            }

            RecreateExecutableExpressionsIfNeeded(customerId, encounter.IntervalId, encounter.DataEntryDataSet);
            return encounter;
        }

        #endregion

        #region Update methods

        /// <summary>
        /// Update encounter data. Document variables are not supported for double data entry.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="encounter"></param>
        /// <param name="variableGroupsToIgnore"></param>
        /// <param name="documentList"></param>
        /// <param name="context"></param>
        public static void UpdateData(int userId, EncounterHolder encounter, IList<int> variableGroupsToIgnore, IList<DataEntryDocument> documentList, SqlContext context = null)
        {
            // The check runs before any save, so a double-entry update that carries documents
            // writes nothing.
            if (encounter.IsForDoubleEntry && documentList != null && documentList.Count > 0)
            {
                throw new Exception("Document variables not supported for double data entry");
            }

            EncounterFacade.UpdateData(userId, encounter, variableGroupsToIgnore, documentList, context);
        }

        #endregion

        #region Public Interface Methods

        /// <summary>
        /// Recreates executable expressions as needed when the expression dataset is populated.
        /// This happens after the page is posted back.  At the cost of an extra database call, it simplifies the design because the
        /// dataset is stored in session, the the executable expression can't be serialized.  It could be recreated
        /// every time an executeable expression is used, but this is simpler.
        /// </summary>
        public static void RecreateExecutableExpressionsIfNeeded(int customerId, int intervalId, VariableDataEntryDataSet dataEntryDataSet)
        {
            VariableDataEntryDataSet.VariableGroupSetExpressionDataTable expressions = dataEntryDataSet.VariableGroupSetExpression;
            VariableDataEntryDataSet.ScreeningExpressionDataTable screeningExpressions = dataEntryDataSet.ScreeningExpression;

            // The flag on the first row of each table stands for the whole table; an empty table
            // counts as nothing to rebuild.
            if (((expressions.Count == 0) || (expressions[0].NeedToRecreate == false))
                &&
                ((screeningExpressions.Count == 0) || (screeningExpressions[0].NeedToRecreate == false)))
            {
                return;
            }

            VariableExpression groupSetVariableExpression;
            VariableExpression screeningVariableExpression;
            // Both expression kinds are rebuilt together, even when only one of them is flagged.
            IntervalManager.RecreateIntervalExpression(customerId, intervalId, out groupSetVariableExpression, out screeningVariableExpression);
            DataEntryEntity.PopulateVariableGroupSetExpressionFromVariableExpression(groupSetVariableExpression, dataEntryDataSet);
            DataEntryEntity.PopulateScreeningExpressionFromVariableExpression(screeningVariableExpression, dataEntryDataSet);
        }

        #endregion
    }
}
