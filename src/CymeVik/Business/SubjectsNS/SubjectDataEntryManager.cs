/*
 * Static entry points for subject variable data entry, each of which delegates to
 * SubjectVariableDAO, SubjectFacade or ProjectManager. The class is marked Obsolete with a note
 * pointing to IVariableValueProcessingService. Reads go through SubjectVariableDAO; GetData also
 * rebuilds the variable-group-set expression in place when the loaded data flags it. Saving
 * collects the modified value ids per group category, stamps each attached document with the
 * subject (and, for project-subject documents, the project), and hands everything to
 * SubjectFacade.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Documents;
using CymeVik.Data.Xsd;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.SubjectsNS
{
    [Obsolete("Move methods to IVariableValueProcessingService")]
    public static class SubjectDataEntryManager
    {
        public static bool DoesUniversalSubjectVariableAuditRecordExist(int subjectId, int variableId)
        {
            return SubjectVariableDAO.DoesUniversalSubjectVariableAuditRecordExist(subjectId, variableId);
        }

        public static VariableDataEntryDataSet SelectSubjectVariableDefinitions(int userId, int customerId, int projectId)
        {
            // By the argument order GetData uses, this loads with no subject, includes
            // project-subject variables and is not double entry. Unlike GetData, it never calls
            // RecreateProjectSubjectExpressionIfNeeded.
            return SubjectVariableDAO.SelectData(userId, customerId, projectId, null, true, false);
        }

        public static void RecordTreatmentNameView(int userId, int projectId, int subjectId)
        {
            SubjectVariableDAO.RecordTreatmentNameView(userId, projectId, subjectId);
        }

        public static VariableDataEntryDataSet GetData(int? userId, int customerId, int projectId, int? subjectId, bool includeProjectSubjectVariables, bool isForDoubleEntry)
        {
            VariableDataEntryDataSet data = SubjectVariableDAO.SelectData(userId, customerId, projectId, subjectId, includeProjectSubjectVariables, isForDoubleEntry);

            // This runs after loading and changes data in place, so callers receive the already
            // rebuilt expression rows.
            RecreateProjectSubjectExpressionIfNeeded(customerId, projectId, data);

            return data;
        }

        /// <summary>
        /// Select all subject data values that have not previously been viewed
        /// 
        /// Unlike other variable data tables, there are no table level security checks applies, since this isn't
        /// actually a variable (we happen to mark it as one because its the same auditing concepts) and its only
        /// ever viewed by data managers, who have admin rights, etc
        /// </summary>
        public static VariableDataEntryDataSet.VariableValueDataTable SelectSubjectVariableValues(int subjectId)
        {
            return SubjectVariableDAO.SelectSubjectVariableValuesNonViewed(subjectId);
        }

        public static DataCompletionStatus UpdateSubjectVariableData(
            int userId,
            int projectId,
            int subjectId,
            bool areSubjectsScreened,
            IList<int> variableGroupsToIgnore,
            VariableDataEntryDataSet dataSet,
            IList<DataEntryDocument> documentList,
            bool isForDoubleEntry)
        {
            // Rejects documents in double entry before any ids are collected or documents are
            // changed.
            if(isForDoubleEntry && documentList != null && documentList.Count > 0)
            {
                throw new Exception("Document variables not supported for double data entry");
            }

            // Subject-category changes are always collected. Project-subject changes are collected
            // only when areSubjectsScreened is true; otherwise null is passed to the facade.
            IList<int> modifiedVariableValues = SubjectUtils.GetModifiedVariableValues(dataSet, VariableGroupCategory.Subject);
            IList<int> modifiedProjectSubjectVariableValues = null;

            if(areSubjectsScreened)
            {
                modifiedProjectSubjectVariableValues = SubjectUtils.GetModifiedVariableValues(dataSet, VariableGroupCategory.ProjectSubject);
            }

            if(documentList != null && documentList.Count > 0)
            {
                foreach(DataEntryDocument d in documentList)
                {
                    // Each document is classified by its variable's group category.
                    // Project-subject documents receive both the project and subject ids, and all
                    // other documents receive only SubjectSubjectId.
                    if(IsProjectSubjectDocument(dataSet, d))
                    {
                        d.ProjectSubjectProjectId = projectId;
                        d.ProjectSubjectSubjectId = subjectId;
                    }
                    else
                    {
                        d.SubjectSubjectId = subjectId;
                    }
                }
            }

            return SubjectFacade.UpdateSubjectVariableData(userId, projectId, subjectId, variableGroupsToIgnore,
                modifiedVariableValues, modifiedProjectSubjectVariableValues, dataSet, documentList, isForDoubleEntry);
        }

        private static bool IsProjectSubjectDocument(VariableDataEntryDataSet dataSet, DataEntryDocument document)
        {
            // Value throws InvalidOperationException when VariableId is null. A typed FindBy
            // lookup returns null when the id is not in dataSet, so a missing variable or group
            // throws on the next dereference.
            int variableId = document.VariableId.Value;
            VariableDataEntryDataSet.VariableRow variableRow = dataSet.Variable.FindByVariableId(variableId);
            VariableDataEntryDataSet.VariableGroupRow groupRow = dataSet.VariableGroup.FindByVariableGroupId(variableRow.VariableGroupId);

            return groupRow.CategoryId == (int)VariableGroupCategory.ProjectSubject;
        }

        public static void RecreateProjectSubjectExpressionIfNeeded(int customerId, int projectId, VariableDataEntryDataSet data)
        {
            // Only the first expression row's NeedToRecreate flag is consulted. An empty table or
            // a false flag leaves data untouched.
            if(data.VariableGroupSetExpression.Count == 0 || !data.VariableGroupSetExpression[0].NeedToRecreate)
            {
                return;
            }

            // Otherwise the expression is rebuilt through ProjectManager for this customer and
            // project and copied into data's group-set expression rows.
            DataEntryEntity.PopulateVariableGroupSetExpressionFromVariableExpression(ProjectsNS.ProjectManager.RecreateProjectSubjectExpressionLegacy(customerId, projectId), data);
        }
    }
}
