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
