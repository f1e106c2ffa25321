/*
 * Reads, deletes and saves encounters through the data-access layer, keeping the subject's
 * screening enrollment status in step with them. Reads pass straight through, except that the list
 * read fills in the display name of each completion status. Deletes recalculate screening status
 * only when the delete returns recalculation information. PersistEncounter picks the status to
 * store, updates the enrollment if needed, writes it onto the encounter row, saves the encounter,
 * and then attaches the documents under the id that save returns.
 */
namespace CymeVik
{
	namespace Business
	{
		namespace Intervals
		{
			using System.Collections;
			using System.Data;

			using CymeVik.Common;
			using CymeVik.Common.Core.Enums;
			using CymeVik.Core;
			using CymeVik.Data.Dao;
			using CymeVik.Data.Xsd;
			using CymeVik.Business.Batch;
			using CymeVik.Business.Projects;
			using CymeVik.Business.Subjects;
			using CymeVik.Business.Variables;


			#region EncounterManager

			public sealed class EncounterManager
			{
				public static SubjectDataEntryListDataSet SelectListData (int projectId, int subjectId)
				{
					SubjectDataEntryListDataSet subjectDataEntryListDataSet = EncounterDAO.SelectListData (projectId, subjectId);
					// Fills the completion status names in place on the rows just loaded, so
					// callers get a display-ready dataset.
					EnhanceEncounterData (subjectDataEntryListDataSet);
					return subjectDataEntryListDataSet;
				}

				public static Encounter SelectData (int userId, int encounterId, bool isForDoubleDataEntry)
				{
					EncounterDataSet encounterDataSet = EncounterDAO.SelectData (encounterId);
					Encounter encounter = new Encounter (userId, encounterDataSet, isForDoubleDataEntry);
					return encounter;
				}

				#region GetEffectiveScreeningEnrollmentStatus

				public static EnrollmentStatus GetEffectiveScreeningEnrollmentStatus (int projectId, int subjectId)
				{
					return EncounterDAO.GetEffectiveScreeningEnrollmentStatus (projectId, subjectId);
				}

				#endregion

				#region Screening status recalculation overriders

				public static void Delete (int customerId, int userId, Subject subject, int projectId, int encounterId)
				{
					// A null result skips recalculation entirely, so the subject argument is used
					// only when the delete reports something to recalculate.
					ScreeningStatusRecalculationInformation ssci = EncounterDAO.DeleteEncounter (encounterId);
					if (ssci != null)
						ssci.RecalculateScreeningStatus (customerId, userId, projectId, subject);
				}

				public static void Delete (int customerId, int userId, int subjectId, ProjectValue projectValue, int encounterId)
				{
					ScreeningStatusRecalculationInformation ssci = EncounterDAO.DeleteEncounter (encounterId);
					if (ssci != null)
					{
						// The subject is loaded only when a recalculation will run, which spares a
						// lookup on deletes that return null.
						Subject subject = SubjectManager.SelectData (userId, projectValue, subjectId, false);

						ssci.RecalculateScreeningStatus (customerId, userId, projectValue.ProjectId, subject);
					}
				}

				#endregion

				public static void PersistEncounter (EncounterHolder encounterHolder, 
					Enrollment enrollment, IList documentInfoList, EnrollmentStatus newStatus, IList variableGroupsToIgnore)
				{
					// Non-fixed or description-only intervals never carry a screening status, so
					// any requested status becomes Unknown. For example,
					// ValidateForCurrentInterval on a description-only interval is stored as
					// Unknown.
					if (!encounterHolder.IsIntervalFixed ||
						encounterHolder.IntervalUsageType == IntervalUsageType.DescriptionOnly)
						newStatus = EnrollmentStatus.Unknown;
					else if (newStatus == EnrollmentStatus.ValidateForCurrentInterval)
					{
						// The current interval is the deciding one only if it determines screening
						// status and no later encounter does. Otherwise validation is moved to
						// another interval: ValidateForCurrentInterval with a later deciding
						// encounter becomes ValidateForOtherInterval.
						if (!encounterHolder.DeterminesScreeningStatus ||
							encounterHolder.HasLaterEncounterThatDeterminesScreeningStatus)
							newStatus = EnrollmentStatus.ValidateForOtherInterval;
					}

					// The enrollment is written only when the holder accepts the status and
					// SetScreeningStatus returns true. An unchanged or rejected status causes no
					// project-subject update.
					if (encounterHolder.ShouldUpdateSubjectsEnrollmentStatus (newStatus))
					{
						if (enrollment.SetScreeningStatus (newStatus))
							ProjectSubjectManager.UpdateData (enrollment.ProjectSubject.DataSet);
					}

					//Get the encounter row and update the status.
					//But not if it's double entry because the value shouldn't have been changed there.
					EncounterDataSet.EncounterRow encounterRow = encounterHolder.EncounterDataSet.Encounter[0];
					// On double entry a modified row is reset to its originally loaded status, so
					// the save writes back the value that was read.
					if (encounterHolder.IsForDoubleEntry)
					{
						if (encounterRow.RowState == DataRowState.Modified)
							encounterRow.EnrollmentStatusId = (int)encounterRow["EnrollmentStatusId", DataRowVersion.Original];
					}
					else
						encounterRow.EnrollmentStatusId = (int)newStatus;

					//Persist the encounter
					int encounterId = EncounterDataEntryManager.UpdateData (encounterHolder, variableGroupsToIgnore);

					//Add file variables
					VariableValueDocumentManager.AddEncounterDocuments (encounterId, documentInfoList);
				}

				public static void UpgradeEncounter (int encounterId)
				{
					EncounterDAO.UpgradeEncounter (encounterId);
				}

				public static void UpdateData (Encounter encounter)
				{
					EncounterDAO.UpdateData (encounter.DataSet);
				}

				public static void EnhanceEncounterData (SubjectDataEntryListDataSet dataSet)
				{
					for (int i = 0; i < dataSet.Encounter.Count; i++)
					{
						SubjectDataEntryListDataSet.EncounterRow encounterRow = dataSet.Encounter[i];

						if (!encounterRow.IsDataCompletionStatusIdNull ())
						{
							int dataCompletionStatusId = encounterRow.DataCompletionStatusId;
							encounterRow.DataCompletionStatusName = ListManager.Instance.SelectDataCompletionStatusName (dataCompletionStatusId);
							// Marks the row unchanged so the added name is not seen as a pending
							// edit if the dataset is later saved.
							encounterRow.AcceptChanges ();
						}
					}
				}

				/// <summary>
				/// A private constructor with only static members means the class is never
				/// instantiated.
				/// </summary>
				private EncounterManager () { }
			}

			#endregion
		}
	}
}
