/*
 * Coordinates database work for project randomization: it loads and saves a project's
 * randomization configuration with its treatment groups and stratification factors, and it
 * randomizes or un-randomizes a single subject. Reads use a plain connection that is opened and
 * closed around the DAO calls. Writes run inside a transactional SqlContext, and every failure is
 * passed to its HandleException. RandomizeSubject picks a randomizer from the stored method and
 * puts the resulting treatment group and identifiers on the subject's enrollment. It then
 * re-validates the subject's status and only after that writes the project-subject row.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Randomizers.Impl;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Data.Facade
{
	public static class RandomizationFacade
	{
		/// <summary>
		/// Fills one RandomizationDataSet from three DAOs on a single connection. The finally
		/// closes the connection even when a DAO throws, so the partly filled data set is returned
		/// only when every select succeeds.
		/// </summary>
		internal static RandomizationDataSet SelectData(int userId, int projectId)
		{
			var dataSet = new RandomizationDataSet();
			var conn = SqlConnectionFactory.Instance.Connection;
			conn.Open();
			try
			{
				RandomizationDAO.SelectData(conn, projectId, dataSet);
				TreatmentGroupDAO.SelectData(conn, projectId, dataSet);
				StratificationFactorDAO.SelectData(conn, projectId, dataSet);
			}
			finally
			{
				conn.Close();
			}
			return dataSet;
		}

		internal static void UpdateData(RandomizationDataSet dataSet)
		{

			// Reads the project id from the first Randomization row, so the data set must hold at
			// least one such row; otherwise indexing throws before the transaction is opened.
			int projectId = dataSet.Randomization[0].ProjectId;
			using (SqlContext context = new SqlContext(true))
			{
				try
				{
					RandomizationDAO.UpdateData(context, dataSet);
					TreatmentGroupDAO.UpdateData(context, dataSet);
					StratificationFactorDAO.UpdateData(context, dataSet);
					// The randomized-subjects check runs after the three updates, within the same
					// context. The thrown CymeVikException reaches HandleException in the same way
					// a DAO failure would, and it carries the Concurrency.Generic validation
					// message.
					if (ProjectDAO.GetHasAnyRandomizedSubjects(context, projectId))
					{
						var validationMessage = new ValidationMessage("Concurrency.Generic");
						CymeVikError error = ErrorDefinition.General.UnexpectedError.ToError(
							"The project has randomized subjects, so randomization configuration cannot be updated.");
						throw new CymeVikException(
							"The project has randomized subjects, so randomization configuration cannot be updated.", error, validationMessage);
					}
				}
				catch (Exception e)
				{
					context.HandleException(e);
				}
			}
		}

		public static void RandomizeSubject(int userId, int subjectId, int siteId, IList<UserRoleAssignment> userRoles, ProjectValue project, SqlContext sqlContext)
		{
			int projectId = project.ProjectId;
			// The inner context is built from the caller's sqlContext. Every DAO call below runs
			// through it, and any failure, including an unknown method, is passed to its
			// HandleException.
			using (SqlContext context = new SqlContext(sqlContext, true))
			{
				try
				{
					//Get the state of the randomization...
					SubjectRandomizationData randomizationData = RandomizationDAO.SelectDataForSubjectRandomizationAndChangeCount(context, projectId, false);
					Randomizer randomizer;
					PermutedBlockData permutedBlockData = null;
					// Simple randomization draws from treatment-group summaries for the whole
					// project, while PermutedBlock draws from the subject's sub-group. Only
					// PermutedBlock sets permutedBlockData, which the block-size step further down
					// depends on.
					switch (randomizationData.RandomizationMethod)
					{
						case RandomizationMethod.Simple:
							// Passes -1 for sub-group and site and false for site-specific, unlike
							// the permuted-block query, which passes the resolved sub-group and
							// site.
							List<ITreatmentGroup> treatmentGroups = TreatmentGroupDAO.SelectSummaryData(context, projectId, -1, -1, false, true).Cast<ITreatmentGroup>().ToList();
							randomizer = new SimpleRandomizer(randomizationData, treatmentGroups);
							break;
						case RandomizationMethod.PermutedBlock:
							permutedBlockData = SelectDataForPermutedBlock(context, projectId, subjectId, siteId, randomizationData.IsSiteSpecific);
							List<ITreatmentGroup> permutedBlockTreatmentGroups = permutedBlockData.TreatmentGroupSummaries.Cast<ITreatmentGroup>().ToList();
							randomizer = new PermutedBlockRandomizer(randomizationData, permutedBlockTreatmentGroups, permutedBlockData);
							break;
						default:
							throw new ApplicationException("Unknown randomization type: " + randomizationData.RandomizationMethod);
					}
					//Execute the randomization...
					var treatmentGroup = randomizer.Randomize();
					//Set the ProjectSubject data on the assignment...
					var enroll = SelectEnrollment(context, userId, projectId, userRoles, subjectId) ?? new Enrollment(userId, subjectId, userRoles);
					ProjectSubjectLegacy projectSubject = enroll.ProjectSubject;
					projectSubject.TreatmentGroup = treatmentGroup;
					// The sequence number comes from the randomization state read at the start.
					// The randomization id is built by that same data from the site's code.
					projectSubject.SequenceNumber = randomizationData.NextRandomizationSequence;
					string siteCode = SiteDAO.GetSiteCodeById(context, siteId);
					projectSubject.RandomizationId = randomizationData.CreateRandomizationId(siteCode);
					// Generates a project-specific id only when
					// ShouldAutoGenerateProjectSpecificId accepts the first project-subject row.
					// Uniqueness may be sequenced per site, depending on the project's
					// IsSubjectSequenceBySite.
					if (ProjectSubjectManager.ShouldAutoGenerateProjectSpecificId(projectSubject.DataSet.ProjectSubject[0], project)) {
						string projectSpecificId = ProjectSubjectFacade.CreateUniqueProjectSpecificId(context, projectId, siteId, project.IsSubjectSequenceBySite, project.ProjectSpecificIdTemplate, project.TemplatePrefixList);
						projectSubject.ProjectSpecificId = projectSpecificId;
					}
					projectSubject.SetSiteId(siteId, userRoles);

					// Enroll runs after the treatment group, sequence, ids and site are set on the
					// project subject.
					enroll.Enroll();

					//Add the block size if there is a sub-group...
					if (permutedBlockData != null)
					{
						// A non-null NewBlockSizeRecord is stored as history first. Either way,
						// the subject then points at CurrentBlockSizeRecord's history id.
						if (permutedBlockData.NewBlockSizeRecord != null)
						{
							SubGroupDAO.AddBlockSizeHistoryRecord(context, permutedBlockData.NewBlockSizeRecord);
						}
						projectSubject.SubGroupBlockSizeHistoryId = permutedBlockData.CurrentBlockSizeRecord.SubGroupBlockSizeHistoryId;
					}

					//Re-check the status before committing the changes.
					RandomizationDAO.ValidateSubjectStatus(context, RandomizationActionEnum.RANDOMIZE, projectId, subjectId);
					// The row is written only after the status re-check passes. If another session
					// changed the subject's randomization state in the meantime, the check is
					// expected to throw before this write.
					ProjectSubjectDAO.UpdateData(projectSubject.DataSet.ProjectSubject[0], context);
				}
				catch (Exception e)
				{
					context.HandleException(e);
				}
			}
		}	
		
		internal static void UnRandomizeSubject(int userId, int projectId, int subjectId, Enrollment enrollment)
		{
			using (SqlContext context = new SqlContext(true))
			{
				try 
				{
					// Validation comes before the write, so a failed permission or status check
					// leaves the caller-prepared project-subject row unsaved.
					ValidateSubjectCanBeUnrandomized(context, userId, projectId, subjectId);
					ProjectSubjectDAO.UpdateData(enrollment.ProjectSubject.DataSet.ProjectSubject[0], context);
				} 
				catch (Exception e)
				{
					context.HandleException(e);
				}
			}	
		}

		/// <summary>
		/// Reports failure only by throwing, so a caller that gets a normal return goes on to
		/// write.
		/// </summary>
		public static void ValidateSubjectCanBeUnrandomized(SqlContext context, int userId, int projectId, int subjectId)
		{
			//Do this to verify UN_RANDOMIZE permission in the data tier.
			RandomizationDAO.SelectDataForSubjectRandomizationAndChangeCount(context, projectId, true);

			//Do this for concurrency - check to see randomization has not been removed in a different session since the UI validate.
			RandomizationDAO.ValidateSubjectStatus(context, RandomizationActionEnum.UN_RANDOMIZE, projectId, subjectId);
		}


		/// <summary>
		/// Resolves the sub-group for this project, subject and site, creating one if needed. It
		/// then combines that sub-group's treatment-group summaries and block-size history into a
		/// PermutedBlockData.
		/// </summary>
		private static PermutedBlockData SelectDataForPermutedBlock(SqlContext context, int projectId, int subjectId, int siteId, bool isSiteSpecific)
		{
			int subGroupId = SubGroupDAO.SelectOrCreateSubGroup(context, projectId, subjectId, siteId, isSiteSpecific);
			IList<TreatmentGroupSummary> treatmentGroups = TreatmentGroupDAO.SelectSummaryData(context, projectId, subGroupId, siteId, isSiteSpecific, false);
			var subGroupBlockSizeHistoryRecords = SubGroupDAO.SelectBlockSizeHistory(context, subGroupId);
			return new PermutedBlockData(subGroupId, subGroupBlockSizeHistoryRecords, treatmentGroups);
		}

		/// <summary>
		/// Returns an Enrollment only when exactly one project-subject row comes back. A null data
		/// set, zero rows or several rows all yield null.
		/// </summary>
		private static Enrollment SelectEnrollment(SqlContext context, int userId, int projectId, IList<UserRoleAssignment> projectRoles, int subjectId)
		{
			var dataset = ProjectSubjectDAO.SelectData(context, projectId, subjectId, false);
			if (dataset != null && dataset.ProjectSubject.Count == 1)
			{
				ProjectSubjectLegacy projectSubject = new ProjectSubjectLegacy(userId, dataset);
				return new Enrollment(userId, projectRoles, projectSubject);
			}
			return null;
		}
	}
}
