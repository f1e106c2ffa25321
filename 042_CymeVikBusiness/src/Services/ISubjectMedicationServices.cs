/*
 * Declares a subject's medication records within a project: get, list as typed data set rows, read
 * revisions, save and delete. Save and Delete take the updating user and a change reason.
 */
using System.Collections.Generic;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services
{
	public interface ISubjectMedicationServices
	{
		void Delete(int updateUserId, int projectId, int subjectMedicationId, string changeReason);

		SubjectMedication Get(int projectId, int subjectMedicationId);

		List<SubjectMedicationRevision> GetRevisions(int projectId, int subjectMedicationId);

		List<SubjectMedicationDataSet.SubjectMedicationRow> GetList(int projectId, int subjectId);

		void Save(int updateUserId, int projectId, SubjectMedication subjectMedication, string changeReason);
	}
}
