/*
 * Handles subject medications, gated by project settings read from the cache service. Delete, Get,
 * GetRevisions, GetList and Save first require the project to show medication info and throw a
 * WebApiException otherwise. GetSubjectMedications and GetSubjectMedicationsForProject skip that
 * check. A change reason is enforced for deletes and for updates of existing records when the
 * project uses change reasons. Save validates the metadata before touching the record, then
 * normalizes the reason, stamps the user, and runs the project checks before writing the data set.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Metadata;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services.Impl
{
  public class SubjectMedicationServices : ISubjectMedicationServices
  {
   #region ISubjectMedicationServices Members

    /// <summary>
    /// Both project checks run before the DAO delete, so a rejected call never reaches it.
    /// </summary>
    public void Delete(int updateUserId, int projectId, int subjectMedicationId, string changeReason)
    {
      ValidateProjectUsesMedications(projectId);
      ValidateChangeReasonProvided(projectId, changeReason);

      SubjectMedicationDAO.Delete(updateUserId, subjectMedicationId, changeReason, false);
    }

    public SubjectMedication Get(int projectId, int subjectMedicationId)
    {
      ValidateProjectUsesMedications(projectId);

      SubjectMedicationDataSet ds = SubjectMedicationDAO.SelectData(subjectMedicationId);
      return new SubjectMedication(-1, ds);
    }

    public List<Subjects.SubjectMedicationRevision> GetRevisions(int projectId, int subjectMedicationId)
    {
      ValidateProjectUsesMedications(projectId);
      return Data.Dao.Subjects.SubjectMedicationDAO.GetRevisions(subjectMedicationId);
    }

    public SubjectMedicationDataSet.SubjectMedicationDataTable GetSubjectMedications(int subjectId)
    {
      return SubjectMedicationDAO.SelectListData(subjectId);
    }

    public List<Subjects.SubjectMedication> GetSubjectMedicationsForProject(int? userId, int projectId, SqlContext context)
    {
      return Data.Dao.Subjects.SubjectMedicationDAO.GetSubjectMedicationsForProject(userId, projectId, context);
    }

    public List<SubjectMedicationDataSet.SubjectMedicationRow> GetList(int projectId, int subjectId)
    {
      ValidateProjectUsesMedications(projectId);
      return SubjectMedicationDAO.SelectListData(subjectId).ToList();
    }

    public void Save(int updateUserId, int projectId, SubjectMedication subjectMedication, string changeReason)
    {
      // Metadata validation runs before any field is changed, so an invalid medication is rejected
      // untouched.
      new SubjectMedicationMetadata().ThrowExceptionIfInvalid(subjectMedication);

      // An empty reason is stored as null, so the later check and the stored record treat both
      // forms the same.
      subjectMedication.ChangeReason = string.IsNullOrEmpty(changeReason) ? null : changeReason;
      subjectMedication.LastUpdateUserId = updateUserId;

      ValidateProjectUsesMedications(projectId);

      // New records are exempt from the change-reason rule; only updates of existing rows need
      // one.
      if (!subjectMedication.IsInsert())
      {
        ValidateChangeReasonProvided(projectId, subjectMedication.ChangeReason);
      }

      SubjectMedicationDAO.UpdateData(subjectMedication.DataSet);
    }

    private static void ValidateProjectUsesMedications(int projectId)
    {
      if (!ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId).IsMedicationInfoShown)
      {
        // The error carries the Medications feature value cast to int.
        throw new WebApiException(ErrorDefinition.Project.ProjectNotConfiguredForFeature.ToError((int)Projects.ProjectFeatures.Medications));
      }
    }

    private static void ValidateChangeReasonProvided(int projectId, string changeReason)
    {
      // Both conditions must hold to throw. With UseChangeReason true and a reason of "" the call
      // throws; with UseChangeReason false any reason, even null, passes.
      if (ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId).UseChangeReason && string.IsNullOrEmpty(changeReason))
      {
        throw new WebApiException(ErrorDefinition.General.ChangeReasonRequired.ToError());
      }
    }
    #endregion
  }
}
