/*
 * Every medication operation first checks the cached project settings and throws a WebApiException
 * when the project does not show medication info. Delete, and Save of an existing record, also
 * require a change reason when the project's UseChangeReason is on. Inserts skip that check. Save
 * validates against SubjectMedicationMetadata, turns an empty reason into null and stamps the
 * updating user before writing the DataSet.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Metadata;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services.Impl
{
	/// <summary>
	/// Service class for subject medications (ePro). 
	/// </summary>
	public class SubjectMedicationServices : ISubjectMedicationServices
	{
		#region ISubjectMedicationServices Members

		public void Delete(int updateUserId, int projectId, int subjectMedicationId, string changeReason)
		{
			ValidateProjectUsesMedications(projectId);
			// Delete always runs the reason check, unlike Save, which skips it for inserts.
			ValidateChangeReasonProvided(projectId, changeReason);
			SubjectMedicationDAO.Delete(updateUserId, subjectMedicationId, changeReason);
		}

		public SubjectMedication Get(int projectId, int subjectMedicationId)
		{
			ValidateProjectUsesMedications(projectId);

			SubjectMedicationDataSet data = SubjectMedicationDAO.SelectData(subjectMedicationId);

			// The loaded DataSet is wrapped with -1 as the first constructor argument.
			return new SubjectMedication(-1, data);
		}

		public List<SubjectMedicationRevision> GetRevisions(int projectId, int subjectMedicationId)
		{
			ValidateProjectUsesMedications(projectId);

			// Revisions come from the SubjectMedicationDAO in Business.Data.Dao.Subjects, not the
			// one used by the other methods, with null as the second argument.
			return Business.Data.Dao.Subjects.SubjectMedicationDAO.GetRevisions(subjectMedicationId, null);
		}

		public List<SubjectMedicationDataSet.SubjectMedicationRow> GetList(int projectId, int subjectId)
		{
			ValidateProjectUsesMedications(projectId);

			return SubjectMedicationDAO.SelectListData(subjectId).ToList();
		}

		/// <see cref="ISubjectMedicationServices.Save" />
		public void Save(int updateUserId, int projectId, SubjectMedication subjectMedication, string changeReason)
		{
			// Metadata validation runs before the project check, so an invalid medication throws
			// even for a project without medications.
			new SubjectMedicationMetadata().ThrowExceptionIfInvalid(subjectMedication);

			// An empty reason is stored as null, so "" and null are treated alike by the later
			// reason check.
			subjectMedication.ChangeReason = string.IsNullOrEmpty(changeReason) ? null : changeReason;
			subjectMedication.LastUpdateUserId = updateUserId;

			ValidateProjectUsesMedications(projectId);

			if (!subjectMedication.IsInsert())
			{
				ValidateChangeReasonProvided(projectId, subjectMedication.ChangeReason);
			}

			SubjectMedicationDAO.UpdateData(subjectMedication.DataSet);
		}

		#endregion

		#region Utility

		private static void ValidateProjectUsesMedications(int projectId)
		{
			// Project settings are fetched from the cache service on each call.
			var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
			if (!projectValue.IsMedicationInfoShown)
			{
				throw new WebApiException(ErrorDefinition.Project.ProjectNotConfiguredForFeature.ToError(CymeVikFeature.Medication));
			}
		}

		private static void ValidateChangeReasonProvided(int projectId, string changeReason)
		{
			var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
			// Example: with UseChangeReason false, an empty reason passes. With it true, null or
			// "" throws ChangeReasonRequired.
			if (projectValue.UseChangeReason && string.IsNullOrEmpty(changeReason))
			{
				throw new WebApiException(ErrorDefinition.General.ChangeReasonRequired.ToError());
			}
		}

		#endregion
	}
}
