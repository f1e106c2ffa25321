/*
 * Loads and saves variable groups through the DAO classes, together with their variables,
 * expressions, expression aliases, pick-list elements and missing values. The two select methods
 * read rows on a connection from SqlConnectionFactory and wrap them in a VariableGroup, returning
 * null when the group row is absent. UpdateData does all of its writes through one SqlContext. It
 * saves the group row, then the variables, then replaces ids on added child rows so that the
 * expression, alias, pick-list and missing-value writes that follow point at saved rows. Last it
 * updates completion status and a change-tracking date, each chosen by category. The two
 * id-patching helpers must run between those writes, in that order.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
    public static class VariableGroupFacade
    {
        /// <summary>
        /// Reads everything the full model needs on one opened connection and closes it in the
        /// finally, even when the early null return is taken. The VariableGroup is built only after
        /// the connection is closed, from data already read.
        /// </summary>
        public static VariableGroup SelectData(int userId, Identity variableGroupIdentity)
        {
            SqlConnection conn = SqlConnectionFactory.Instance.Connection;
            
            VariableGroupLinkDataSet vgDs;
            VariableDataSet variableDs;
            VariablePickListElementDataSet.VariablePickListElementDataTable pickListTable;
            VariableMissingValueDataSet.VariableMissingValueDataTable missingValueTable;

            try
            {
                conn.Open();

                vgDs = VariableGroupDAO.SelectData(conn, variableGroupIdentity);
                // No group row for this identity means there is nothing to build, so the caller
                // gets null instead of a model.
                if (vgDs.VariableGroup.Count == 0)
                {
                    return null;
                }

                // These loaders are passed the dataset loaded above instead of returning one, so
                // the group or variable rows must already be loaded before they run.
                VariableGroupExpressionDAO.SelectData(conn, (int)variableGroupIdentity, vgDs);
                VariableGroupExpressionAliasDAO.SelectListData(conn, (int)variableGroupIdentity, vgDs);
                variableDs = VariableDAO.SelectVariableGroupData(conn, (int)variableGroupIdentity);
                VariableExpressionDAO.SelectListData(conn, (int)variableGroupIdentity, variableDs);
                VariableExpressionAliasDAO.SelectListData(conn, (int)variableGroupIdentity, variableDs);
                pickListTable = VariablePickListElementDAO.SelectVariableGroupData(conn, (int)variableGroupIdentity);
                missingValueTable = VariableMissingValueDAO.SelectVariableGroupData(conn, (int)variableGroupIdentity);
            }
            finally
            {
                conn.Close();
            }

            VariableGroup variableGroup = new VariableGroup(userId, vgDs, variableDs, pickListTable, missingValueTable);
            return variableGroup;
        }

        /// <summary>
        /// Lighter load with only the group and its variables; expressions and aliases are not
        /// read. The pick-list and missing-value tables given to VariableGroup are new and empty,
        /// so this model carries no rows for them.
        /// </summary>
        public static VariableGroup SelectVariableData(int userId, Identity variableGroupIdentity)
        {
            SqlConnection conn = SqlConnectionFactory.Instance.Connection;
            
            conn.Open();

            VariableGroupLinkDataSet vgDs;
            VariableDataSet variableDs;
            try
            {
                vgDs = VariableGroupDAO.SelectData(conn, variableGroupIdentity);
                if (vgDs.VariableGroup.Count == 0)
                {
                    return null;
                }

                variableDs = VariableDAO.SelectVariableGroupData(conn, (int)variableGroupIdentity);
            }
            finally
            {
                conn.Close();
            }

            VariablePickListElementDataSet.VariablePickListElementDataTable pickListTable = new VariablePickListElementDataSet.VariablePickListElementDataTable();
            VariableMissingValueDataSet.VariableMissingValueDataTable missingValueTable = new VariableMissingValueDataSet.VariableMissingValueDataTable();

            VariableGroup variableGroup = new VariableGroup(userId, vgDs, variableDs, pickListTable, missingValueTable);
            return variableGroup;
        }

        /// <summary>
        /// Saves a group and its children through one SqlContext. requirednessChangeOverride is
        /// honoured only for an active group whose active state did not flip (see
        /// DetermineEffectiveChange). Errors from any step, including the alias-substitution check,
        /// go to context.HandleException, and the context is disposed afterwards.
        /// </summary>
        public static void UpdateData(VariableGroup variableGroup, VariableGroupRequirednessChanges? requirednessChangeOverride)
        {
            // Filled only by DetermineEffectiveChange for an active Subject group and later passed
            // to SubjectVariableDAO; in every other case they stay empty.
            List<int> variablesChangedFromNotRequiredToRequired = new List<int>();
            List<int> variablesChangedFromRequiredToNotRequired = new List<int>();
            bool changedFromActiveToInactive = variableGroup.ChangedFromActiveToInactive;
            bool changedFromInactiveActive = variableGroup.ChangedFromInactiveActive;

            // Computed before the alias lists are reset and before child changes mark the group
            // modified, so it sees the group as the caller left it.
            VariableGroupRequirednessChanges effectiveChange = DetermineEffectiveChange(variableGroup, requirednessChangeOverride,
                                                                                        variablesChangedFromRequiredToNotRequired,
                                                                                        variablesChangedFromNotRequiredToRequired, 
                                                                                        changedFromInactiveActive,
                                                                                        changedFromActiveToInactive);

            variableGroup.ResetVariableGroupAndVariableExpressionAliasLists();
            VariableGroupCategory category = (VariableGroupCategory) variableGroup.CategoryId;
            // Read before the group row is written, then reused for both the id-patching step and
            // the completion-status branch.
            bool isNew = variableGroup.IsNewVariableGroup;
            variableGroup.SetVariableGroupAsModifiedIfChildModified();
            
            SqlContext context = new SqlContext(true);

            try
            {
                // The group row is written first because SetVariableGroupIdsOnNewData reads the
                // ids from this row after the write and copies them onto added child rows.
                VariableGroupDAO.UpdateData(context.Connection, context.Transaction, variableGroup.VariableGroupDataSet);

                if (isNew)
                {
                    SetVariableGroupIdsOnNewData(variableGroup.VariableGroupDataSet, variableGroup.VariableDataSet);
                }

                // Aliases are deleted before the variables are saved. The alias DAOs are called
                // again further down to write them once their ids have been patched.
                VariableGroupExpressionAliasDAO.DeleteData(context.Connection, context.Transaction, variableGroup.VariableGroupDataSet);
                VariableExpressionAliasDAO.DeleteData(context.Connection, context.Transaction, variableGroup.VariableDataSet);
                VariableDAO.UpdateData(context.Connection, context.Transaction, variableGroup.VariableDataSet);

                // executable expressions use variable ids to perform alias substitution. We have been pulling expressions into lists and having 
                // database assign variableIds for any new variables or alias references. However, because expression is executable we are also building 
                // an executable list of expression components (in the executable list the reference to new variables or alias references are variable content class)
                // executable expression relies on variable id of -1 for new variables and there respective alias references. So, we need rebuild the executable 
                // lists of the variable group after inserting the new variables w/ the real variable Ids.
                variableGroup.ResetVariableGroupAndVariableExecutableExpressionAndUdfs();
                // Must follow VariableDAO.UpdateData, because it copies ids from the saved
                // variable rows onto added expression, alias, pick-list and missing-value rows.
                SetVariableIdsOnNewData(variableGroup.VariableGroupDataSet, variableGroup.VariableDataSet, variableGroup.PickListElementTable, variableGroup.MissingValueTable);


                // Check to see if the expression we are about to save is going to have valid parenthesis and brace counts...
                // it doesn't take into account alias replacement, the actual update stored procedure does that, so we just check a preview result
                // where actual alias values are irrelevant
                variableGroup.ThrowExceptionIfHasInvalidAliasSubstitutions();

                // From here on the child rows carry saved ids, so these writes reference stored
                // variables rather than placeholders.
                VariableGroupExpressionDAO.UpdateData(context.Connection, context.Transaction, variableGroup.VariableGroupDataSet);
                VariableGroupExpressionAliasDAO.UpdateData(context.Connection, context.Transaction, variableGroup.VariableGroupDataSet);

                VariableExpressionDAO.UpdateData(context.Connection, context.Transaction, variableGroup.VariableDataSet);
                VariableExpressionAliasDAO.InsertData(context.Connection, context.Transaction, variableGroup.VariableDataSet);
                
                VariablePickListElementDAO.UpdateData(context.Connection, context.Transaction, variableGroup.PickListElementTable);
                VariableMissingValueDAO.UpdateData(context.Connection, context.Transaction, variableGroup.MissingValueTable);

                // For a new group, completion status is set only when the group is an active,
                // unversioned ProjectSubject group, and ProjectId must then have a value. An
                // existing Subject group always goes to SubjectVariableDAO. Any other existing
                // group is updated only when effectiveChange is not None. For example, a new
                // Subject group takes this first branch, matches nothing inside it and updates no
                // completion status.
                if (isNew)
                {
                    if (variableGroup.Category == VariableGroupCategory.ProjectSubject && !variableGroup.IsVersioned && variableGroup.IsActive)
                    {
                        ProjectSubjectVariableGroupDAO.SetCompletionStatusForNewProjectSubjectVariableGroup(context.Connection, context.Transaction, variableGroup.ProjectId.Value, variableGroup.VariableGroupId, (int)variableGroup.VariableGroupIdentity, category);
                    }
                }
                else if (variableGroup.Category == VariableGroupCategory.Subject)
                {
                    // Unknown is passed on as a single flag, while the two id lists carry the
                    // per-variable requiredness changes.
                    bool requirednessChangedToUnknown = (effectiveChange == VariableGroupRequirednessChanges.Unknown);

                    SubjectVariableDAO.SetCompletionStatusForSubjectVariableGroup(context.Connection, context.Transaction, variableGroup.VariableGroupIdentity, variableGroup.VariableGroupId, 
                                                requirednessChangedToUnknown, variablesChangedFromNotRequiredToRequired, variablesChangedFromRequiredToNotRequired,
                                                changedFromActiveToInactive, changedFromInactiveActive);
                }
                else if (effectiveChange != VariableGroupRequirednessChanges.None)
                {
                    ProjectDAO.SetCompletionStatusFlags(context.Connection, context.Transaction, variableGroup.ProjectId, variableGroup.VariableGroupId, category, effectiveChange);
                }

                // Runs last, inside the same context, after all the data writes have succeeded.
                UpdateChangeTrackingDate(context, variableGroup);
            }
            catch (System.Exception e)
            {
                context.HandleException(e);
            }
            finally
            {
                context?.Dispose();
            }
        }

        /// <summary>
        /// Checks run in priority order. An active-state flip always recalculates; otherwise an
        /// inactive group reports None; otherwise a caller override wins; otherwise a Subject group
        /// records per-variable changes in the two lists and reports None; every other case
        /// recalculates. For example, an inactive group with an override and no flip returns None,
        /// and the override is ignored.
        /// </summary>
        private static VariableGroupRequirednessChanges DetermineEffectiveChange(VariableGroup variableGroup, VariableGroupRequirednessChanges? requirednessChangeOverride, IList<int> subjectVariablesChangedToRequired, IList<int> subjectVariablesChangedToNotRequired, bool variableGroupChangedFromInactiveToActive, bool variableGroupChangedFromActiveToInactive)
        {
            if (variableGroupChangedFromActiveToInactive || variableGroupChangedFromInactiveToActive)
            {
                return variableGroup.CalculateRequirednessChanges();
            }
            else if (!variableGroup.IsActive)
            {
                return VariableGroupRequirednessChanges.None;
            }
            else if (requirednessChangeOverride != null)
            {
                return requirednessChangeOverride.Value;
            }
            else if (variableGroup.Category == VariableGroupCategory.Subject)
            {
                variableGroup.CaptureRequirednessChangedVariableIds(subjectVariablesChangedToNotRequired, subjectVariablesChangedToRequired);
                return VariableGroupRequirednessChanges.None;
            }

            return variableGroup.CalculateRequirednessChanges();
        }
        
        /// <summary>
        /// Copies the saved group's VariableGroupId and VariableGroupIdentity, taken from the first
        /// VariableGroup row, onto added rows only; rows already stored keep their values. The
        /// group expression is patched only when exactly one expression row exists.
        /// </summary>
        private static void SetVariableGroupIdsOnNewData(VariableGroupLinkDataSet variableGroupDs, VariableDataSet variableDs)
        {
            // NOTE: after this method is called we have to rebuild the executable portion of the variable group to use the right variable ids for new variables
            VariableGroupLinkDataSet.VariableGroupRow vgRow = variableGroupDs.VariableGroup[0];
            int variableGroupId = vgRow.VariableGroupId;
            int variableGroupIdentity = vgRow.VariableGroupIdentity;

            if (variableGroupDs.VariableGroupExpression.Count == 1)
            {
                var expressionRow = variableGroupDs.VariableGroupExpression[0];
                if (expressionRow.RowState == System.Data.DataRowState.Added)
                {
                    expressionRow.VariableGroupIdentity = variableGroupIdentity;
                }
            }

            foreach (VariableDataSet.VariableRow row in variableDs.Variable)
            {
                if (row.RowState == System.Data.DataRowState.Added)
                {
                    row.VariableGroupId = variableGroupId;
                    row.VariableGroupIdentity = variableGroupIdentity;
                }
            }

            foreach (VariableGroupLinkDataSet.VariableGroupExpressionAliasRow row in variableGroupDs.VariableGroupExpressionAlias)
            {
                if (row.RowState == System.Data.DataRowState.Added)
                {
                    row.VariableGroupIdentity = variableGroupIdentity;
                }
            }

            foreach (VariableDataSet.VariableExpressionAliasRow row in variableDs.VariableExpressionAlias)
            {
                if (row.RowState == System.Data.DataRowState.Added)
                {
                    row.VariableGroupIdentity = variableGroupIdentity;
                }
            }
        }

        /// <summary>
        /// Maps placeholder ids on added child rows to saved ones through a view of the variable
        /// rows sorted on OriginalVariableIdentity. Each Find matches a row's key against
        /// OriginalVariableIdentity, and the new value is read from the found row's VariableId or
        /// VariableIdentity column. If a key has no match, Find returns -1 and the indexer on the
        /// next line throws, which ends the save.
        /// </summary>
        private static void SetVariableIdsOnNewData(VariableGroupLinkDataSet variableGroupDs, VariableDataSet variableDs, VariablePickListElementDataSet.VariablePickListElementDataTable pickListTable, VariableMissingValueDataSet.VariableMissingValueDataTable missingValueTable)
        {
            // NOTE: after this method is called we have to rebuild parts of the variable group to use the right variable ids for new variables
            DataView dv = new DataView(variableDs.Variable);
            dv.Sort = "OriginalVariableIdentity";

            // inserting zero variables doesn't work because we use variable ids to replace alias references
            // in an (about to occur) update of the variable group expression.
            foreach (VariableGroupLinkDataSet.VariableGroupExpressionAliasRow row in variableGroupDs.VariableGroupExpressionAlias)
            {
                if (row.RowState == System.Data.DataRowState.Added && !row.IsExternalToVariableGroup)
                {
                    // Only negative, internal alias references are placeholders; a non-negative id
                    // or an external alias is left unchanged. For example, a reference with
                    // VariableId -2 gets the VariableId of the variable whose
                    // OriginalVariableIdentity is -2.
                    if (row.VariableId < 0)
                    {
                        int index = dv.Find(row.VariableId);
                        var foundRow = dv[index];
                        row.VariableId = (int)(foundRow["VariableId"]);
                    }
                }
            }

            foreach (VariableDataSet.VariableExpressionRow row in variableDs.VariableExpression)
            {
                // Every added expression row is looked up, not only negative ones, so its
                // VariableIdentity must equal some variable's OriginalVariableIdentity. For
                // example, with OriginalVariableIdentity -1 and a saved VariableIdentity of 4100,
                // the row's -1 becomes 4100.
                if (row.RowState == System.Data.DataRowState.Added)
                {
                    int index = dv.Find(row.VariableIdentity);
                    var foundRow = dv[index];
                    row.VariableIdentity = (int)(foundRow["VariableIdentity"]);
                }
            }

            foreach (VariableDataSet.VariableExpressionAliasRow row in variableDs.VariableExpressionAlias)
            {
                if (row.RowState == System.Data.DataRowState.Added)
                {
                    // The owning variable is remapped first, then the referenced variable, using
                    // the same negative, internal rule as for group aliases.
                    int index = dv.Find(row.VariableIdentity);
                    var foundRow = dv[index];
                    row.VariableIdentity = (int)(foundRow["VariableIdentity"]);

                    if (row.IsExternalToVariableGroup == false && row.VariableId < 0)
                    {
                        index = dv.Find(row.VariableId);
                        foundRow = dv[index];
                        row.VariableId = (int)(foundRow["VariableId"]);
                    }
                }
            }

            // NOTE: we don't have to worry about modification of the executable expression list because that shouldn't be part of variable
            //       selection expression (on website or in client) and shouldn't be part of editable variable expressions
            foreach (VariablePickListElementDataSet.VariablePickListElementRow row in pickListTable)
            {
                // Pick-list and missing-value rows use the same VariableIdentity mapping as
                // expression rows, and they throw in the same way on a missing key.
                if (row.RowState == System.Data.DataRowState.Added)
                {
                    int index = dv.Find(row.VariableIdentity);
                    var foundRow = dv[index];
                    row.VariableIdentity = (int)(foundRow["VariableIdentity"]);
                }
            }

            foreach (VariableMissingValueDataSet.VariableMissingValueRow row in missingValueTable)
            {
                if (row.RowState == System.Data.DataRowState.Added)
                {
                    int index = dv.Find(row.VariableIdentity);
                    var foundRow = dv[index];
                    row.VariableIdentity = (int)(foundRow["VariableIdentity"]);
                }
            }
        }

        /// <summary>
        /// Subject groups update the customer's tracker date. ProjectSubject and Interval groups
        /// update the project's, which needs ProjectId to have a value. Other categories update no
        /// date.
        /// </summary>
        private static void UpdateChangeTrackingDate(SqlContext context, VariableGroup variableGroup)
        {
            VariableGroupCategory category = variableGroup.Category;
            switch (category)
            {
                case VariableGroupCategory.Subject:
                    CustomerDAO.UpdateChangeTrackerDate(context, variableGroup.CustomerId);
                    break;
                case VariableGroupCategory.ProjectSubject:
                case VariableGroupCategory.Interval:
                    ProjectDAO.UpdateProjectSubjectAndEncounterVariableChangeTrackerDate(context, variableGroup.ProjectId.Value);
                    break;
            }
        }

    }
}
