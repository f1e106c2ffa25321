/*
 * Loads and saves one data-entry encounter. The encounter row lives in an EncounterDataSet, and
 * the variable values, group statuses and hidden variables live in a VariableDataEntryDataSet; an
 * EncounterHolder carries both sets. SelectDataForUpdate reads the encounter row first and uses
 * its project, subject and interval to load the entry data, while SelectDataForAdd starts from an
 * empty encounter set. UpdateData checks the holder and then hands off to UpdateEncounterData.
 * That method saves the encounter row, copies the row's id onto new child rows and documents, and
 * then writes the children. The save paths read the encounter row at index 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.Documents;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
    public static class EncounterFacade
    {
        /// <summary>
        /// Guards reads of Encounter[0]. A count of 0, meaning the encounter is gone, or a count of
        /// 2 or more throws a CymeVikException with the Concurrency.EncounterDoesNotExist
        /// validation key, so no caller indexes into an empty or ambiguous table.
        /// </summary>
        public static void EnsureExactlyOneEncounterRecordExists(EncounterDataSet encounterDataSet)
        {
            if (encounterDataSet.Encounter.Count != 1)
            {
                string message = "DataSet holding the encounter must contain exactly one record, but found " + encounterDataSet.Encounter.Count;
                throw new CymeVikException(message,
                                             ErrorDefinition.General.UnexpectedError.ToError(message),
                                             new ValidationMessage("Concurrency.EncounterDoesNotExist"));
            }
        }

        #region "Methods: Encounter Retrieval"

        /// <summary>
        /// Prepares a holder for a new encounter. The entry data is loaded with no user id and no
        /// encounter id, and the encounter set is empty. Because UpdateData requires exactly one
        /// encounter row, one has to be added to the holder before it is saved.
        /// </summary>
        public static EncounterHolder SelectDataForAdd(int projectId, int intervalId, int subjectId, bool isForDoubleEntry, SqlContext context = null)
        {
            VariableDataEntryDataSet dataEntryDataSet;
            // The local context is built on the caller's context, which defaults to null. It is
            // disposed as soon as the read finishes, before the holder is built.
            using (SqlContext localContext = new SqlContext(context))
            {
                dataEntryDataSet = EncounterVariableDAO.SelectData(localContext, null, projectId, subjectId, intervalId, null, isForDoubleEntry);
            }
            return new EncounterHolder(intervalId: intervalId, encounterDataSet: new EncounterDataSet(), dataEntryDataSet: dataEntryDataSet) {IsForDoubleEntry = isForDoubleEntry};
        }

        /// <summary>
        /// Loads an existing encounter and its entry data on a context that this method opens and
        /// disposes itself.
        /// </summary>
        public static EncounterHolder SelectDataForUpdate(int? userId, int encounterId, bool isForDoubleEntry)
        {
            VariableDataEntryDataSet dataEntryDataSet;
            EncounterDataSet encounterDataSet;
            int intervalId;

            using (SqlContext context = new SqlContext())
            {
                // The encounter row is read first because the project, subject and interval ids
                // for the entry data query come from it.
                encounterDataSet = EncounterDAO.SelectData(context.Connection, encounterId);
                // Stops with the concurrency error when the encounter no longer exists, before
                // Encounter[0] is read.
                EnsureExactlyOneEncounterRecordExists(encounterDataSet);
                int projectId = encounterDataSet.Encounter[0].ProjectId;
                int subjectId = encounterDataSet.Encounter[0].SubjectId;
                intervalId = encounterDataSet.Encounter[0].IntervalId;

                // Passes the caller's user id and this encounter's id, where SelectDataForAdd
                // passes null for both.
                dataEntryDataSet = EncounterVariableDAO.SelectData(context, userId, projectId, subjectId, intervalId, encounterId, isForDoubleEntry);
            }
            // The holder keeps the loaded encounter set so that UpdateData can later save changes
            // made to it.
            return new EncounterHolder(intervalId, encounterDataSet, dataEntryDataSet) {IsForDoubleEntry = isForDoubleEntry, EncounterDataSet = encounterDataSet};
        }

        #endregion

        #region "Methods: Update Encounter And Encounter Variable Data"

        /// <remarks>
        /// NOTE: As of yet, this will not automatically add entries to the audit table... the
        ///       DataEntryAuditTrigger class does not support encounter variable values.
        /// </remarks>
        public static void UpdateData(int userId, EncounterHolder holder, IList<int> variableGroupsToIgnore,
                                      IList<DataEntryDocument> documentList, SqlContext context)
        {
            // UpdateEncounterData fills this with variable id to document id for documents
            // inserted in this save. The ids are then applied to the variable values.
            Dictionary<int, int> newDocumentIds = new Dictionary<int, int>();
            EncounterDataSet encounterDataSet = holder.EncounterDataSet;
            VariableDataEntryDataSet variableDataSet = holder.DataEntryDataSet;

            // Both checks run before any context is opened, so a missing, duplicated or locked
            // encounter writes nothing. A locked holder throws a plain Exception rather than a
            // CymeVikException.
            EnsureExactlyOneEncounterRecordExists(encounterDataSet);
            if (holder.Locked)
            {
                throw new Exception("Cannot update this encounter because it is locked");
            }
            // The caller's context parameter is replaced by a new context built on it, and every
            // write in UpdateEncounterData goes through this new context.
            using (context = new SqlContext(context, true))
            {
                try
                {
                    UpdateEncounterData(context,
                                        userId, holder, variableGroupsToIgnore,
                                        documentList, newDocumentIds,
                                        encounterDataSet, variableDataSet);
                }
                catch (Exception e)
                {
                    // Any failure during the save is passed to the context's HandleException
                    // instead of being handled here.
                    context.HandleException(e);
                }
            }
        }

        /// <remarks>
        /// This method should never be used to update the timestamp on an encounter.  Calling this method
        /// with a dataset having dirty row states will erroneously set the EncounterId in the
        /// VariableValueRow*s* in the dataset.
        /// </remarks>
        public static void UpdateEncounter(int lastUpdateUserId, EncounterDataSet dataSet)
        {
            // Writes only the encounter row and then recomputes completion status and reward
            // points from that row's own ids; no variable data is saved. Encounter[0] is read
            // without the one-row check, so the set must already hold a row.
            using (SqlContext context = new SqlContext(true))
            {
                try
                {
                    EncounterDAO.UpdateData(lastUpdateUserId, context, dataSet);
                    EncounterDataSet.EncounterRow encounterRow = dataSet.Encounter[0];
                    CymeVik.Business.Data.Dao.Encounters.EncounterDAO.UpdateDataCompletionStatusAndRewardPoints(encounterRow.ProjectId, encounterRow.IntervalId, encounterRow.SubjectId, encounterRow.EncounterId, null, context);
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        #endregion

        #region "Private Methods"

        /// <remarks>
        /// Do not call - use <see cref="UpdateData" /> instead.
        /// </remarks>
        public static void UpdateEncounterData(SqlContext context, int userId, EncounterHolder holder, IList<int> variableGroupsToIgnore,
                                               IList<DataEntryDocument> documentList,
                                               Dictionary<int, int> newDocumentIds,
                                               EncounterDataSet encounterDataSet, VariableDataEntryDataSet variableDataSet)
        {
            // Runs first so that status rows of changed variable groups are flagged Modified
            // before any DAO writes the set. Groups in variableGroupsToIgnore are passed along.
            VariableDataEntryDataSetUtils.SetStatusRowsAsModifiedIfVariableGroupDataChanged(variableDataSet, variableGroupsToIgnore);

            // The encounter row is saved before its children because the id read next comes from
            // the row after this save. That id is then copied onto added child rows.
            EncounterDAO.UpdateData(userId, context, encounterDataSet);
            int encounterId = SetEncounterIdFromDataSet(encounterDataSet, variableDataSet, documentList);

            int projectId = holder.ProjectId;
            int subjectId = holder.SubjectId;
            // Variable values are written with the encounter id read above and with the holder's
            // project and subject.
            EncounterVariableDAO.UpdateData(context, userId, projectId, subjectId, encounterId, variableDataSet, variableGroupsToIgnore, holder.IsForDoubleEntry);

            // In double-entry mode only variable values are written. Group statuses, hidden
            // variables, completion status and documents are skipped, and newDocumentIds stays
            // empty.
            if (!holder.IsForDoubleEntry)
            {
                EncounterVariableGroupDAO.UpdateData(context, userId, variableDataSet);
                EncounterVariableGroupHiddenVariableDAO.UpdateData(context, variableDataSet);

                CymeVik.Business.Data.Dao.Encounters.EncounterDAO.UpdateDataCompletionStatusAndRewardPoints(projectId, holder.IntervalId, subjectId, encounterId, null, context);

                if (documentList != null && documentList.Count > 0)
                {
                    foreach (DataEntryDocument document in documentList)
                    {
                        // Read before SaveLegacy runs, so the insert check below uses the flag as
                        // it was before the save.
                        bool isInsert = document.IsInsert;
                        if (!document.IsDelete)
                        {
                            // The project is looked up through the cache service once per document
                            // to get the customer id that the save needs.
                            ProjectValue project = ServiceLocator<CymeVik.Business.Services.ICacheServices>.Instance.GetProjectValue(holder.ProjectId);
                            ServiceLocator<CymeVik.Business.Services.IDocumentServices>.Instance.SaveLegacy(project.CustomerId, document, context);
                        }
                        // Only inserted documents whose variable id and document id are both set
                        // are recorded. A second inserted document for the same variable id makes
                        // Dictionary.Add throw.
                        if (isInsert && document.VariableId != null && document.DocumentId != null)
                        {
                            newDocumentIds.Add(document.VariableId.Value, document.DocumentId.Value);
                        }
                    }
                }
            }
            // Runs in both modes. In double-entry mode it receives an empty dictionary, so no
            // document ids change.
            VariableDataEntryDataSetUtils.SetNewDocumentIdsOnVariableValues(variableDataSet, newDocumentIds);
        }

        /// <summary>
        /// Reads the encounter id from row 0 and pushes it onto child rows and documents through
        /// SetEncounterId. It returns the id for the DAO calls that follow. Row 0 is read without a
        /// count check; UpdateData makes that check before reaching here.
        /// </summary>
        private static int SetEncounterIdFromDataSet(EncounterDataSet encounterDataSet, VariableDataEntryDataSet variableDataSet, IList<DataEntryDocument> documentList)
        {
            EncounterDataSet.EncounterRow encounterInfoRow = encounterDataSet.Encounter[0];
            int encounterId;
            // ADO.NET does not allow reading the Current version of a deleted row, so a deleted
            // row's id comes from the Original version. Every other row state uses Current.
            if (encounterInfoRow.RowState == DataRowState.Deleted)
            {
                encounterId = (int) encounterInfoRow["EncounterId", DataRowVersion.Original];
            }
            else
            {
                encounterId = (int) encounterInfoRow["EncounterId", DataRowVersion.Current];
            }
            SetEncounterId(encounterId, variableDataSet, documentList);

            return encounterId;
        }

        /// <summary>
        /// Stamps the encounter id on rows that do not have it yet. Modified and Deleted rows keep
        /// their stored id.
        /// </summary>
        private static void SetEncounterId(int encounterId, VariableDataEntryDataSet variableDataSet, IList<DataEntryDocument> documentList)
        {
            foreach (VariableDataEntryDataSet.VariableValueRow variableValue in variableDataSet.VariableValue)
            {
                if (variableValue.RowState == DataRowState.Added)
                {
                    variableValue.EncounterId = encounterId;
                }
                else if (variableValue.RowState == DataRowState.Unchanged && variableValue.IsEncounterIdNull())
                {
                    // An unchanged row with no encounter id gets the id and then AcceptChanges.
                    // This returns its row state to Unchanged instead of leaving it Modified.
                    variableValue.EncounterId = encounterId;
                    variableValue.AcceptChanges();
                }
            }

            // For group status rows and hidden variable rows, only Added rows are given the id.
            foreach (VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatus in variableDataSet.VariableGroupStatus)
            {
                if (variableGroupStatus.RowState == DataRowState.Added)
                {
                    variableGroupStatus.EncounterId = encounterId;
                }
            }

            foreach (VariableDataEntryDataSet.HiddenVariableRow hiddenVariable in variableDataSet.HiddenVariable)
            {
                if (hiddenVariable.RowState == DataRowState.Added)
                {
                    hiddenVariable.EncounterId = encounterId;
                }
            }

            // Every document in the list takes the id, whatever its insert or delete flag.
            if (documentList != null && documentList.Count > 0)
            {
                foreach (DataEntryDocument document in documentList)
                {
                    document.EncounterId = encounterId;
                }
            }
        }

        #endregion
    }
}
