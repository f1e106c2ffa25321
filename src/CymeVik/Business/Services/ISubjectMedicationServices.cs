using CymeVik.Business.MedicationsNS;
using CymeVik.Business.Subjects;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Medication records per subject.
  /// </summary>
  public interface ISubjectMedicationServices
  {
    /// <summary>
    /// Deleting records the user and a change reason.
    /// </summary>
    void Delete(int updateUserId, int projectId, int subjectMedicationId, string changeReason);

    /// <summary>
    /// Gets a subject medication by id.
    /// </summary>
    /// <param name="projectId">The project id the medication is in.</param>
    /// <param name="subjectMedicationId">The subject medication id to load</param>
    /// <returns>A subject medication entity or null.</returns>
    SubjectsNS.SubjectMedication Get(int projectId, int subjectMedicationId);

    /// <summary>
    /// Gets all subject medications for a given subject.
    /// </summary>
    /// <param name="subjectId">The subject id to query for.</param>
    /// <returns>A data set of typed subject medication entities.</returns>
    SubjectMedicationDataSet.SubjectMedicationDataTable GetSubjectMedications(int subjectId);

    /// <summary>
    /// Gets a list of subject medications for a project, including three encounters worth of data.  NULL can be passed through the GetSubject call on MedicationsRows[0].GetSubjectMedicationEncountersRows() to have those objects not load.
    /// </summary>
    /// <param name="userId">The userid executing the call, used to validate the user can "see" the medication -- can be null if checks are to be bypassed.</param>
    /// <param name="projectId">The project id to search subject medications for.</param>
    /// <param name="context">The context to operate under.</param>
    /// <returns>A list or complete list of medications.</returns>
    List<Subjects.SubjectMedication> GetSubjectMedicationsForProject(int? userId, int projectId, SqlContext context);

    /// <summary>
    /// Gets a list of revisions for a given subject medication.
    /// </summary>
    /// <param name="projectId">The project id.</param>
    /// <param name="subjectMedicationId">The subject medication id to get revisions for.</param>
    List<Subjects.SubjectMedicationRevision> GetRevisions(int projectId, int subjectMedicationId);

    /// <summary>
    /// Gets  a list of subject medications for a subject id, including custom entities.
    /// </summary>
    /// <param name="projectId">The project id the subject is in.</param>
    /// <param name="subjectId">The subject id to load medications for.</param>
    /// <returns>A six-layered subject medication entity structure or empty list</returns>
    List<SubjectMedicationDataSet.SubjectMedicationRow> GetList(int projectId, int subjectId);

    /// <summary>
    /// Saves a subject medication entity (including children).
    /// </summary>
    /// <param name="updateUserId">The update user id.</param>
    /// <param name="projectId">The projectId.</param>
    /// <param name="subjectMedication">The subject medication entity to save.</param>
    /// <param name="changeReason">The change reason if there was one.</param>
    void Save(int updateUserId, int projectId, CymeVik.Business.SubjectsNS.SubjectMedication subjectMedication, string changeReason);
  }
}
