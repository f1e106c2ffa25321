using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.SubjectsNS
{
    /// <summary>
    /// Thin pass-through to SubjectMedicationDAO; no validation or transactions are added here.
    /// </summary>
    public static class SubjectMedicationManager
    {
        #region Public Methods
        /// <summary>
        /// Determines if a SubjectMedication record matching the key values already exists.
        /// </summary>
        /// <param name="subjectId">Subject Id.</param>
        /// <param name="medicationId">Medication Id.</param>
        /// <param name="beginDate">Begin Date.</param>
        /// <param name="endDate">End Date.</param>
        /// <param name="dose">Dose.</param>
        /// <param name="timesPerDay">Times Per Day.</param>
        /// <param name="administrationRouteId">Administration Route Id.</param>
        /// <returns>True = Exists.</returns>
        public static bool DoesMatchExist(int subjectId, int medicationId, DateTime beginDate, DateTime? endDate, double dose, double timesPerDay, int? administrationRouteId)
        {
            // Every listed field takes part in the match, so records that differ only in end date
            // or route are counted as distinct.
            return SubjectMedicationDAO.DoesMatchExist(subjectId, medicationId,
                beginDate, endDate, dose, timesPerDay, administrationRouteId);
        }

        /// <summary>
        /// Selects the audit log of a subject medication: its revisions (dbo.SubjectMedicationAuditLog).
        /// </summary>
        /// <param name="subjectMedicationId">The subject medication id.</param>
        /// <returns>One row for each revision.</returns>
        public static AuditLogDataSet.SubjectMedicationAuditLogDataTable SelectAuditInfo(int subjectMedicationId)
        {
            return SelectAuditInfo(Data.Dao.Subjects.SubjectMedicationDAO.GetRevisions(subjectMedicationId));
        }

        /// <summary>
        /// Fills the audit log table from the revisions, the action taken as its name (Added, Modified, Deleted).
        /// </summary>
        /// <param name="revisions">The revisions of one subject medication.</param>
        /// <returns>One row for each revision.</returns>
        public static AuditLogDataSet.SubjectMedicationAuditLogDataTable SelectAuditInfo(IEnumerable<Subjects.SubjectMedicationRevision> revisions)
        {
            var table = new AuditLogDataSet.SubjectMedicationAuditLogDataTable();
            foreach (var revision in revisions)
            {
                var row = (AuditLogDataSet.SubjectMedicationAuditLogRow)table.NewRow();
                switch (CymeVik.Common.Core.Utils.ChangeActionUtils.Convert(revision.ActionTaken))
                {
                    case CymeVik.Common.Core.Enums.ChangeAction.Insert: row.ActionTaken = "Added"; break;
                    case CymeVik.Common.Core.Enums.ChangeAction.Update: row.ActionTaken = "Modified"; break;
                    case CymeVik.Common.Core.Enums.ChangeAction.Delete: row.ActionTaken = "Deleted"; break;
                    default: row.ActionTaken = revision.ActionTaken; break;
                }
                row["ActionDate"] = revision.ActionDate;
                row["Username"] = (object)revision.Username ?? DBNull.Value;
                row["OldBeginDate"] = (object)revision.OldBeginDate ?? DBNull.Value;
                row["NewBeginDate"] = (object)revision.NewBeginDate ?? DBNull.Value;
                row["OldEndDate"] = (object)revision.OldEndDate ?? DBNull.Value;
                row["NewEndDate"] = (object)revision.NewEndDate ?? DBNull.Value;
                row["OldDose"] = (object)revision.OldDose ?? DBNull.Value;
                row["NewDose"] = (object)revision.NewDose ?? DBNull.Value;
                row["OldTimesPerDay"] = (object)revision.OldTimesPerDay ?? DBNull.Value;
                row["NewTimesPerDay"] = (object)revision.NewTimesPerDay ?? DBNull.Value;
                row["OldAdministrationRouteId"] = (object)revision.OldAdministrationRouteId ?? DBNull.Value;
                row["NewAdministrationRouteId"] = (object)revision.NewAdministrationRouteId ?? DBNull.Value;
                row["OldNote"] = (object)revision.OldNote ?? DBNull.Value;
                row["NewNote"] = (object)revision.NewNote ?? DBNull.Value;
                row["ChangeReason"] = (object)revision.ChangeReason ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Loads the data as a typed dataset.
        /// </summary>
        /// <param name="userId">Current user.</param>
        /// <param name="subjectMedicationId">Current subject medication id.</param>
        /// <returns>SubjectMedication built from the loaded data.</returns>
        public static SubjectMedication SelectData(int userId, int subjectMedicationId)
        {
            // The medication is loaded before the object is built, so the SubjectMedication works
            // from this snapshot and is tied to the given user.
            SubjectMedicationDataSet dataSet =
                SubjectMedicationDAO.SelectData(subjectMedicationId);
            return new SubjectMedication(userId, dataSet);
        }


        /// <summary>
        /// Selects the list data.
        /// </summary>
        /// <param name="subjectId">The subject id.</param>
        /// <returns>List of SubjectMedication.</returns>
        public static List<SubjectMedicationDataSet.SubjectMedicationRow> SelectListData(int subjectId)
        {
            // ToList materializes the rows at once, so the caller gets a fixed list rather than a
            // deferred query.
            return SubjectMedicationDAO.SelectListData(subjectId).ToList();
        }

        /// <summary>
        /// Updates the SubjectMedication data in the database.
        /// </summary>
        /// <param name="dataSet">Dataset containing the SubjectMedication data.</param>
        public static void UpdateData(SubjectMedicationDataSet dataSet)
        {
            SubjectMedicationDAO.UpdateData(dataSet);
        }

        /// <summary>
        /// Deletes the SubjectMedication record, or undeletes it when rolling back.
        /// </summary>
        /// <param name="subjectMedicationId">The ID of the subject medication.</param>
        /// <param name="userId">The user's ID.</param>
        /// <param name="changeReason">The reason for the change.</param>
        /// <param name="rollback">If true, then a delete will be rolled-back / undeleted.</param>
        public static void Delete(int subjectMedicationId, int userId, string changeReason, bool rollback)
        {
            // The DAO takes userId first and subjectMedicationId second, the reverse of this
            // method's parameter order.
            SubjectMedicationDAO.Delete(userId, subjectMedicationId, changeReason, rollback);
        }
        #endregion
    }
}
